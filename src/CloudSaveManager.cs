/*
 * Batches save keys and uploads them through APIManager.CloudSave three seconds after the latest
 * request, while ForceSend uploads at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using SelvaTec.Api;
using SelvaTec.Api.Data;


public class CloudSaveManager : MonoBehaviour {
	private static CloudSaveManager _instance;

	public static CloudSaveManager Instance {
		get {
			if (!_instance) {
				_instance = FindObjectOfType(typeof(CloudSaveManager)) as CloudSaveManager;
				if (!_instance) {
					Debug.LogError("There needs to be one active MyClass script on a GameObject in your scene.");
				}
			}
			return _instance;
		}
	}

	private List<SelvaTec.Save.SaveKeys.KEY> saveKeys;
	public void SendData(SelvaTec.Save.SaveKeys.KEY k) {
		if (saveKeys == null) {
			saveKeys = new List<SelvaTec.Save.SaveKeys.KEY>();
		}
		// Keys are held once, so repeated saves of the same key within the wait send it only one
		// time.
		if (!saveKeys.Contains(k)) {
			saveKeys.Add(k);
		}
		SendCheck();
	}

	public void ForceSend() {
		StopCoroutine("SendProc");
		SendToServer();
	}

	private void SendCheck() {
		// The string name pairs with StartCoroutine("SendProc"). Restarting on each call pushes
		// the upload back to three seconds after the newest request.
		StopCoroutine("SendProc");
		StartCoroutine("SendProc");
	}

	WaitForSeconds waitTime = new WaitForSeconds(3.0f);
	private IEnumerator SendProc() {
		yield return waitTime;
		SendToServer();
	}

	private void SendToServer() {
		if (saveKeys != null && saveKeys.Count > 0) {
			APIManager.Instance.CloudSave(CloudSaveComplete, saveKeys);
			// The list is cleared after being handed to CloudSave, so later keys start a new
			// batch.
			saveKeys.Clear();
		}
	}

	private void CloudSaveComplete(ResultData rd) {

	}


}
