/*
 * Holds debug settings as a scene singleton. Awake records the latest instance, and Start copies
 * EnableSystem into Debuger.EnableLog, so logging follows the value set in the Inspector.
 * DebugString keeps the log prefixes for each system.
 */
using UnityEngine;

public class DebugerSystem : MonoBehaviour {

    [System.Serializable]
    public class DBSystemStr
    {
        public string DBStrBattleSystem = "BattleSystem# ";
        public string DBStrUISystem = "UISystem# ";
    };

    public bool EnableSystem = false;
    public DBSystemStr DebugString;
    private static DebugerSystem instance;
    public static DebugerSystem Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Debuger.EnableLog = EnableSystem;
    }
}
