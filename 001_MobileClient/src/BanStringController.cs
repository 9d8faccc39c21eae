/*
 * Singleton that builds itself on first read of Instance and looks up strings by number through
 * BanDataManager.Instance.
 */
using UnityEngine;

public class BanStringController {
	private static BanStringController _Instance;

	public BanStringController() {
	}

	static BanStringController() {
	}

	public static BanStringController Instance {
		get {
			if (_Instance == null) {
				_Instance = new BanStringController ();
			}
			return _Instance;
		}
	}

	public string GetString(int id){
		return BanDataManager.Instance.GetString(id);
	}
}
