/*
 * Per-mission data asset: an id plus bronze, silver and gold requirement lists, each headed in the
 * inspector as score and rescued hostages.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Probinsyano2
{
public class MissionData : ScriptableObject
{
    public string id;
    [Header("Bronze Medal - Score & Rescued Hostages")]
    public List<int> bronzeMedalRequirements; 

    [Header("Silver Medal - Score & Rescued Hostages")]
    public List<int> silverMedalRequirements;

    [Header("Gold Medal - Score & Rescued Hostages")]
    public List<int> goldMedalRequirements;
}
}
