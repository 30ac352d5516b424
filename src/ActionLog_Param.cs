/*
 * Holds up to 17 loosely typed values used to build a log message and hands them out as one
 * ordered array. Every slot starts as an empty string, so unset slots yield empty entries rather
 * than null.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionLog_Param
{
  public object param0;
  public object param1;
  public object param2;
  public object param3;
  public object param4;
  public object param5;
  public object param6;
  public object param7;
  public object param8;
  public object param9;
  public object param10;
  public object param11;
  public object param12;
  public object param13;
  public object param14;
  public object param15;
  public object param16;
  
	public ActionLog_Param()
	{
	  param0 = string.Empty;
	  param1 = string.Empty;
	  param2 = string.Empty;
	  param3 = string.Empty;
	  param4 = string.Empty;
	  param5 = string.Empty;
	  param6 = string.Empty;
	  param7 = string.Empty;
	  param8 =  string.Empty;
	  param9 = string.Empty;
	  param10 = string.Empty;
	  param11 = string.Empty;
	  param12 = string.Empty;
	  param13 = string.Empty;
	  param14 = string.Empty;
	  param15 = string.Empty;
	  param16 = string.Empty;
	}
	  
	private List<object>temp = new List<object>();

	/// <summary>
	/// Slots are copied in order from param0 to param16 into a reused list, and ToArray returns a
	/// new 17-element array on each call, so callers never share the list.
	/// </summary>
	public object[] GetParams()
	{
	  temp.Clear();
	  temp.Add (param0);
	  temp.Add (param1);
	  temp.Add (param2);
	  temp.Add (param3);
	  temp.Add (param4);
	  temp.Add (param5);
	  temp.Add (param6);
	  temp.Add (param7);
	  temp.Add (param8);
	  temp.Add (param9);
	  temp.Add (param10);
	  temp.Add (param11);
	  temp.Add (param12);
	  temp.Add (param13);
	  temp.Add (param14);
	  temp.Add (param15);
	  temp.Add (param16);
	  return temp.ToArray ();
	}
}
