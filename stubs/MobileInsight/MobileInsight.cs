// Stand-in for the MobileInsight analytics SDK: session and purchase events are printed as one log line each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum MICurrencyType { KRW, USD, CNY }

public class MobileInsightCurrency
{
	internal MICurrencyType hard;

	public void SetHardCurrency(MICurrencyType type) { hard = type; }
}

public class MobileInsightItem
{
	internal readonly string text;

	public MobileInsightItem(string name, int count, int price) { text = name + " x" + count + " @" + price; }
}

public class MobileInsight : MonoBehaviour
{
	public static void SendSessionStartEvent() { Console.WriteLine("[MobileInsight] session start"); }

	public static void SendPurchaseEvent(MobileInsightCurrency currency, List<MobileInsightItem> items, string orderId, bool isHardCurrency, string date, string time)
	{
		Console.WriteLine("[MobileInsight] purchase " + orderId + " " + currency.hard + " " + string.Join(", ", items.Select(i => i.text)) + " " + date + " " + time);
	}
}
