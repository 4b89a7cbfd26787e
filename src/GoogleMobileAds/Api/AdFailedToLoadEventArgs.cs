using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
/// <summary>
/// Carries the failure message for an ad that did not load.
/// </summary>
public class AdFailedToLoadEventArgs : EventArgs
{
  // Specifies the error message of the AdFailedToLoad event.
  public string Message { get; set; }
}
}
