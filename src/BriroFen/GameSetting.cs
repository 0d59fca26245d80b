using UnityEngine;

namespace BriroFen
{
    // Account settings of this device and session.
    public class GameSetting
    {
        private static GameSetting instance;
        public static GameSetting Instance { get { if (instance == null) instance = new GameSetting(); return instance; } }

        // Code from the chat-app sign-in; empty for a guest account.
        public string WeixinCode = string.Empty;
        public string Pid, Password;
        // Set at login while the player is new (main task not started); windows then show their guide once.
        public bool FirstStart;

        // Ties a guest account to this device: made once, then kept in the player prefs.
        public string DeviceID
        {
            get
            {
                if (!PlayerPrefs.HasKey("DeviceID"))
                {
                    PlayerPrefs.SetString("DeviceID", System.Guid.NewGuid().ToString("N"));
                    PlayerPrefs.Save();
                }
                return PlayerPrefs.GetString("DeviceID");
            }
        }
    }
}
