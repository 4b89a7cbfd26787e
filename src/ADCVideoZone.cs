/*
 * Holds an ad zone id paired with its video zone type, both set by the constructor.
 */
using UnityEngine;

public class ADCVideoZone
{
    //Init vars
    public ADCVideoZoneType zoneType;
    public string zoneId = string.Empty;

    //ADCVideoZone Constructor
    public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType)
    {
        zoneId = newZoneId;
        zoneType = newVideoZoneType;
    }
}
