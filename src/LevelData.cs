/*
 * Board enums for directions, gravity, minor item kinds, power kinds and rank modes, plus
 * LevelInfo, a plain struct holding one level's numeric settings, feature switches and object
 * names.
 */
using UnityEngine;

public enum Gender {
    UNKNOW  = 0,
    MALE    = 1,
    FEMALE  = 2    
}

/// <summary>
/// Check and Gravity list the same four directions with the same values.
/// </summary>
public enum Check {
    UP      = 0,
    DOWN    = 1,
    LEFT    = 2,
    RIGHT   = 3
}

public enum Gravity {
    UP      = 0,
    DOWN    = 1,
    LEFT    = 2,
    RIGHT   = 3
}

public enum MinorType {
    ePin        = 0,
    eCheese     = 1,
    eSpider     = 2,
    eHScissors  = 3,
    eVScissors  = 4,
    eCrossBomb  = 5,
    eXBomb      = 6,
    ePaint      = 7,
    eGold       = 8,
    eRuby       = 9
}

public enum PowerType {
    NONE    = 0,
    POWH    = 1,
    POWV    = 2,
    POWT    = 3,
    POW5    = 4,
    POW6    = 5
}

public enum RankMode {
    eNone   = 0,
    eTime   = 1,
    eTurn   = 2
}

/// <summary>
/// A value type: assigning it copies every field, but sLevelObjectList still refers to the same
/// array in both copies.
/// </summary>
public struct LevelInfo
{
    public int iLevel;
    public int iBoardSize;
    public int iColorSet;
    public int iMoveCount;
    public int iFreeItem;
    public bool isMouseOn;
    public bool isSpiderOn;
    public string[] sLevelObjectList;
    public string sBaseObj;
    public string sSpecialObj;
}
