/*
 * Holds one level's gift-pack setup as seven on/off flags and turns them into a list of gift ids,
 * 0 to 6 in flag order, as getGiftList returns them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AdsGiftPack
{
    public int _level;
    public bool _hammer;
    public bool _hand;
    public bool _rocket;
    public bool _mirror;
    public bool _hat;
    public bool _gold;
    public bool _unlimitedlife;

	public List<int> getGiftList()
    {
		List<int> list = new List<int> ();
		if (_hammer)
			list.Add (0);
		if (_hand)
			list.Add (1);
		if (_rocket)
			list.Add (2);
		if (_mirror)
			list.Add (3);
		if (_hat)
			list.Add (4);
		if (_gold)
			list.Add (5);
		if (_unlimitedlife)
			list.Add (6);
		// A pack must offer two or three gifts. Otherwise, for example with one or four flags set,
		// three distinct ids are picked at random by removing random entries from 0..6, and they
		// stay in ascending order.
		if (list.Count<2 || list.Count>3) {
			list=new List<int>(new int[]{0,1,2,3,4,5,6});
			int targetLen=3;
			while(list.Count>targetLen)
			{
				int i=Random.Range(0,list.Count);
				list.RemoveAt(i);
			}
		}
		return list;
    }
}
