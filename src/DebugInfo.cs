/*
 * Holds a fixed email string that GetEmail returns.
 */
using UnityEngine;

public static class DebugInfo
{
  public static string email = "anonymous@studio.example";
  public static string GetEmail()
  {
    return email;
  }

}
