/*
 * Describes one game table: the text key for its name, the swag points it requires, its entry fee
 * and reward, and the XP given for a win or a loss.
 */
using Tarneeb.Enums;
using UnityEngine;

public class Table
{
    public Table(TextKeys tableName, int swagNeed, int entryFee, int reward, int winXP, int loseXP)
    {
        TableName = tableName;
        SwagNeed = swagNeed;
        EntryFee = entryFee;
        Reward = reward;
        WinXP = winXP;
        LoseXP = loseXP;
    }
    public TextKeys TableName { get; private set; }
    public int SwagNeed { get; private set; }
    public int EntryFee { get; private set; }
    public int Reward { get; private set; }
    public int WinXP { get; private set; }
    public int LoseXP { get; private set; }
}
