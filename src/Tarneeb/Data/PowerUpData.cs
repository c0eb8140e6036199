/*
 * Holds a power-up Id and its Prise value, both fixed by the constructor.
 */
using Tarneeb.Enums;

namespace Tarneeb.Data
{
    public class PowerUpData
    {
        public PowerUpData(PowerUp id , int prise)
        {
            Id = id;
            Prise = prise;
        }

        public PowerUp Id { get; private set; }
        public int Prise { get; private set; }
    }
}
