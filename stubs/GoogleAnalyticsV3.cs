// Stand-in for the Google Analytics plug-in: no hit is sent anywhere; each is printed on one line.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Console.WriteLine("analytics: screen " + title);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Console.WriteLine("analytics: event " + category + " / " + action + " / " + label + " / " + value);
	}

	public void LogItem(string transactionId, string name, string sku, string category, double price, long quantity)
	{
		Console.WriteLine("analytics: item " + transactionId + " / " + name + " / " + sku + " / " + category + " / " + price + " / " + quantity);
	}

	public void LogTransaction(string transactionId, string affiliation, double revenue, double tax, double shipping)
	{
		Console.WriteLine("analytics: transaction " + transactionId + " / " + affiliation + " / " + revenue + " / " + tax + " / " + shipping);
	}
}
