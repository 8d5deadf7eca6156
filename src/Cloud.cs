/*
 * Static wrapper that forwards key-value writes and read requests to the iCloudManager singleton
 * and re-raises its callbacks as its own static events. Init must run first so the handlers are
 * subscribed before the manager starts. Values asked for with RequestData arrive later through
 * OnRecievedData, not as return values. s_debugLog turns logging on for every call.
 */
using System;
using UnityEngine;

public class Cloud
{
    public static bool s_debugLog = false;

	/// <summary>
	/// Starting with an empty lambda lets the event be invoked even when nothing has subscribed.
	/// </summary>
	public static event Action<string, string> OnRecievedData = (string a, string b) => { };
	public static event Action<bool> OnInit  = (bool a) => { };

	/// <summary>
	/// Each call adds the handlers again, so calling Init twice makes every callback fire twice.
	/// </summary>
	public static void Init(){
		iCloudManager manager = ISN_Singleton<iCloudManager>.Instance;
		manager.OnCloudInitAction += OnCloudInitAction;
		manager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
		manager.OnCloudDataChangedAction += OnCloudDataChangedAction;
		manager.init();
	}

	public static void SetData(string key, float data){
		if (s_debugLog)
        {
        	Debug.Log("Cloud Set " + key + " : " + data);
        }
        ISN_Singleton<iCloudManager>.Instance.setFloat(key, data);
	}

	public static void SetData(string key, string data){
		if (s_debugLog)
        {
            Debug.Log("Cloud Set " + key + " : " + data);
        }
        ISN_Singleton<iCloudManager>.Instance.setString(key, data);
    }

	public static void RequestData(string key){
		if (s_debugLog)
        {
            Debug.Log("Cloud Request " + key);
        }
        ISN_Singleton<iCloudManager>.Instance.requestDataForKey(key);
    }

	private static void OnCloudInitAction(ISN_Result result){
		if (s_debugLog)
        {
            Debug.Log("OnCloudInitAction" + result.IsSucceeded);
        }
		OnInit(result.IsSucceeded);
	}

	/// <summary>
	/// An empty entry reaches subscribers as a null value rather than its stringValue.
	/// </summary>
	private static void OnCloudDataReceivedAction(iCloudData data){
        if (data.IsEmpty)
        {
            if (s_debugLog)
            {
                Debug.Log(data.key + " null");
            }
            OnRecievedData(data.key, null);
        }
        else
        {
            if (s_debugLog)
            {
                Debug.Log(data.key + ":" + data.stringValue);
            }
            OnRecievedData(data.key, data.stringValue);
        }
	}

	/// <summary>
	/// Only logs; change notifications are not passed on to any event.
	/// </summary>
	private static void OnCloudDataChangedAction(){
        if (s_debugLog)
        {
            Debug.Log("OnCloudDataChangedAction");
        }
	}

}
