/*
 * Connects to the in-app purchase service on Start and records in a static flag whether the
 * connection succeeded. The handler is attached in Awake, so it is in place before Connect runs.
 */
using UnityEngine;

public class IapStageScript : MonoBehaviour {

	public static bool _isInited = false;

	void Awake() {
		UM_InAppPurchaseManager.Client.OnServiceConnected += OnBillingConnectFinishedAction;
	}

	// Use this for initialization
	void Start () {
		UM_InAppPurchaseManager.Client.Connect();
	}
	// Update is called once per frame
	void Update () {
	
	}

	private void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {

		// The handler detaches after the first result, so only one connection outcome is recorded.
		UM_InAppPurchaseManager.Client.OnServiceConnected -= OnBillingConnectFinishedAction;
		if(result.isSuccess) {
			Debug.Log("Connected");
			_isInited = true;
		} else {
			Debug.Log("Failed to connect");
			_isInited = false;
		}
	}

	public static bool isInited {
		get {
			return _isInited;
		}
	}


	public void RestorePurchases () {
		UM_InAppPurchaseManager.Client.RestorePurchases();
	}
}
