/*
 * Gives lazily created, shared access to one GameSaver; the class holds no data or behavior of its
 * own.
 */
namespace SelvaTec.Common {
    using UnityEngine;

    public class GameSaver {
        private static GameSaver _instance = null;

        public GameSaver() {
        }


        public static GameSaver Instance {
            get {
                if (_instance == null) {
                    _instance = new GameSaver();
                }
                return _instance;
            }
        }
    }
}
