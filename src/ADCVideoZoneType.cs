//Our enum to identify video ad types
public enum ADCVideoZoneType
{
	/// <summary>
	/// Underlying values are 0, 1, 2 in this order, so reordering changes any stored or compared
	/// int.
	/// </summary>
	None,
	Interstitial,
	V4VC
}
