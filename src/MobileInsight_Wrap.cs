/*
 * Hosts a MobileInsight component and this wrapper on one persistent GameObject created by init.
 * On Start the wrapper picks a hard currency from the system language and sends a session-start
 * event. report_PurchaseEvent sends one purchase at a time in that currency.
 */
using UnityEngine;

using System;
using System.Collections.Generic;


public class MobileInsight_Wrap : MonoBehaviour
{
	const string miwObjName = "_mobile_insight_";

	//

	public static MobileInsight_Wrap inst = null;
	public static MobileInsight miInst = null;
	public static GameObject go = null;


	public static bool inited = false;




	//
	// ----
	//

	int mNewPurchaseExist = 0;

	MICurrencyType myCurrency = MICurrencyType.KRW;

	List<MobileInsightItem> mPurchaseItemList = new List<MobileInsightItem> ();



	//
	// ----
	//

	public static void init()
	{
		// Reuses the named object when it exists; otherwise it creates one and keeps it across
		// scene loads. Components are added only when missing, so a second init adds no
		// duplicates.
		if ( GameObject.Find(miwObjName) == null )
		{
			go = new GameObject (miwObjName);
			DontDestroyOnLoad (go);		
		}


		miInst = go.GetComponent <MobileInsight>();
		if ( miInst == null ) {
			miInst = go.AddComponent <MobileInsight>();
		}
		inst = go.GetComponent<MobileInsight_Wrap> ();
		if (inst == null) {
			inst = go.AddComponent <MobileInsight_Wrap>();
		}

		inited = true;
	}

	//
	// ----
	//

	void Start ()
	{
		// save device region currency default value
		switch (Application.systemLanguage)
		{
		// Languages that are not listed keep the KRW default.
		case SystemLanguage.Japanese:
			myCurrency = MICurrencyType.USD;
			break;
		case SystemLanguage.Korean:
			myCurrency = MICurrencyType.KRW;
			break;
		case SystemLanguage.Chinese:
			myCurrency = MICurrencyType.CNY;
			break;
		case SystemLanguage.ChineseSimplified:
			myCurrency = MICurrencyType.KRW;
			break;
		}


		MobileInsight.SendSessionStartEvent();
	}

	void LateUpdate ()
	{
	}

	//
	// Report ---------------------
	//
	void report_PurchaseEvent(string name_, int cnt_, int price_)
	{
		// Set user currency
		MobileInsightCurrency currency = new MobileInsightCurrency ();
		currency.SetHardCurrency (myCurrency);

		// Set purchase items
		mPurchaseItemList.Clear();
		// The list is cleared first, so each event carries exactly one item; mNewPurchaseExist
		// counts the events sent.
		mPurchaseItemList.Add (new MobileInsightItem (name_, cnt_, price_));
		mNewPurchaseExist++;

		// Current Date, Time
		DateTime t = DateTime.Now;

		// "hh" is the 12-hour clock, so 15:05 is written as 03:05.
		MobileInsight.SendPurchaseEvent (currency, mPurchaseItemList, "order_id", true, t.ToString ("yyyy-MM-dd"), t.ToString ("hh:mm:ss.ffff"));


	}



}
