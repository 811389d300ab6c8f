/*
 * Supplies the leaderboard colours from a ScriptableObject asset, loaded once by name from a
 * Resources folder and cached in a static field. MultiplayerPanel uses TitleColor for its title
 * texts. MultiplayerLeaderboard uses FirstPlace and SecondPlace for the top two rows and
 * PlayerPlace for the local player. OtherPlace covers every other row, including third place and
 * the separator.
 */
using UnityEngine;


public class MultiplayerSettings : ScriptableObject {
	private const string _multiplayerSettingsAssetPath = "Resources";

	private const string _multiplayerSettingsAssetName = "MultiplayerSettings";

        private const string _multiplayerSettingsAssetExtension = ".asset";

        private static MultiplayerSettings _instance;
        [SerializeField]
        private Color _titleColor;
        [SerializeField]
        private Color _firstPlace;
        [SerializeField]
        private Color _secondPlace;
        [SerializeField]
        private Color _otherPlace;
        [SerializeField]
        private Color _playerPlace;



        public static MultiplayerSettings Instance {
		get {
			if (_instance == null) {
				_instance = Resources.Load (_multiplayerSettingsAssetName) as MultiplayerSettings;

				// With no asset found, a new in-memory instance is created and cached, so Instance
				// never returns null, but its colours stay at default Color values until something
				// sets them.
				if (_instance == null) {
					_instance = CreateInstance<MultiplayerSettings>();
				}
			}

			return _instance;
		}
	}

        public Color TitleColor {
            get {
                return _titleColor;
            }
            set {
                _titleColor = value;
                }
        }
        public Color FirstPlace {
            get {
                return _firstPlace;
            }
            set {
                _firstPlace = value;
                }
        }
        public Color SecondPlace {
            get {
                return _secondPlace;
            }
            set {
                _secondPlace = value;
                }
        }  
        public Color OtherPlace {
            get {
                return _otherPlace;
            }
            set {
                _otherPlace = value;
                }
        }
        public Color PlayerPlace {
            get {
                return _playerPlace;
            }
            set {
                _playerPlace = value;
                }
        }
    }
