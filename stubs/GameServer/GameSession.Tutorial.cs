// Stand-in of the game server: the tutorial progress the client sends after each step, kept with the
// account and sent back in the account details at the next login.
namespace GameServer
{
    public partial class GameSession
    {
        void SetPlayerTutorial(uint tutorial)
        {
            me.tutorial = (int)tutorial;
            Send("On_SetPlayerTutorialResult", tutorial);
        }
    }
}
