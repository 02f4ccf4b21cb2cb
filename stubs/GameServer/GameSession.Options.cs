// Stand-in of the game server: the push-notification switches (nine 0/1 flags by ENotificationType),
// stored with the account and sent back at login (On_UpdatePushNotificationNum).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        void selectPushNum(vectorInt pushSettings)
        {
            List<int> flags = pushSettings.Cast<int>().ToList();
            bool valid = flags.Count == 9 && flags.All(f => f == 0 || f == 1);
            if (valid) me.pushSettings = flags;
            vectorInt v = new vectorInt();
            foreach (int f in me.pushSettings) v.Add(f);
            Send("On_selectPushNumAck", v, E(valid ? EServerError.OPERATE_SUCCESS : EServerErrorType.eGS_UserStateError));
        }
    }
}
