using System;
using UnityEngine;

[Serializable]
public class RewardData {
    public RewardType type;
    public bool resourcesRandom;
    public int gold;
    public int gems;
    public int minGold;
    public int minGems;
    
    //for stuff below
    public PrefsKeys.StuffType stuffType;
    public int stuffIndex;
    
    //for level!
    public LevelParams levelParams;
    public int pointsToUnlock;
    public int starsToUnlock;

    /// <summary>
    /// None deliberately does nothing. Money uses gold and gems, Level uses levelParams, and Stuff
    /// uses stuffType and stuffIndex.
    /// </summary>
    public enum RewardType {
        None, //ничего не выполняется - так и задумано!
        Money, //надо получить голду и кристалы!
        Level, //надо разблокировать уровень!
        Stuff, //надо разблокировать вещь!
    }
}
