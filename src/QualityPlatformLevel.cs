/*
 * Component holding one platform's list of levels, indexed by quality level.
 */
using UnityEngine;
using System.Collections.Generic;

public class QualityPlatformLevel : MonoBehaviour {

	public List<QualityLevelParams> platformSettings;

}
