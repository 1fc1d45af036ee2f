/*
 * Holds ad ordering entries: AdOrderData stores an order value, a name and a number, and
 * AdOrderList collects them in the order they are added.
 */
using UnityEngine;
using System.Collections.Generic;
public class AdOrderData
{
		public int AdOrder;
		public string AdOrderName;
		public int AdNumber;
		public AdOrderData (int set_AdOrder, string set_AdOrderName, int set_AdNumber)
		{
				AdOrder = set_AdOrder;
				AdOrderName = set_AdOrderName;
				AdNumber = set_AdNumber;
		}
}
public class AdOrderList
{
		public List<AdOrderData> ad_list;
		public AdOrderList ()
		{
				ad_list = new List<AdOrderData> ();
		}
		/// <summary>
		/// Appends without checking for duplicates or sorting by AdOrder.
		/// </summary>
		public void add_Addata (int set_AdOrder, string set_AdOrderName, int set_AdNumber)
		{
				ad_list.Add (new AdOrderData (set_AdOrder, set_AdOrderName, set_AdNumber));
		}
}
