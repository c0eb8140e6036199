namespace Tarneeb.Constant
{
    /// <summary>
    /// Names shared with the scenes, the animations and the server scripts. Each value must match
    /// its counterpart exactly.
    /// </summary>
    public static class Const
    {
        // Scenes. The table scene name is also matched with Contains.
        public const string SceneMainMenu = "MainMenu";
        public const string ScenesTable = "ActivePhase";

        // Table gameState values sent by the server in tableState.
        public const string StateBidding = "bidding";
        public const string StateTarneeb = "tarneeb";
        public const string StateGamePlay = "gamePlay";

        /// <summary>
        /// Key of a team's score in the current round, beside "bid" and "gameScore".
        /// </summary>
        public const string RoundScore = "roundScore";

        /// <summary>
        /// Sprite name prefix of the trump icon; the suit letter follows.
        /// </summary>
        public const string Tarneeb = "Tarneeb";

        // Legacy Animation clips.
        public const string AnimChangeFonForTarnib = "ChangeFonForTarnib";
        public const string AnimChatPanel = "ChatPanel";
        public const string AnimPlauerUI = "PlauerUI";

        /// <summary>
        /// tk2d clip of the tomatoes power-up; clips are named by power-up id.
        /// </summary>
        public const string Tk2dAnimTomatoes = "PW0";

        public const string TagTutorial = "Tutorial";

        // Shop page parameter: which currency the shop scrolls to.
        public const string ShopTypeSoft = "Soft";
        public const string ShopTypeHard = "Hard";
    }
}
