/*
 * Enumerations with explicit integer values naming visual effects, animation kinds and the states
 * of the sound and music toggle buttons.
 */
using UnityEngine;

public enum PlayFx {
    MATCHFX             = 0,
    SPECIALMATCH        = 1,
    SWITCHFX            = 2,
    DROPFX              = 3,
    BADMOVEFX           = 4,
    ARROWFX             = 5,
    STAR                = 6,
    RAINBOW             = 7,
    GAMEOVER            = 8,
    ROCKP               = 9,
    LOCKP               = 10,
    ICEP                = 11,
    SHADEDP             = 12,
    CONVERTSPEC         = 13,
    TREASURECOLLECTED   = 14
}

/// <summary>
/// Values 6, 7, 13 and 14 carry the same names as in PlayFx, but the other values name different
/// things, so a number from one enum cannot be read as the other.
/// </summary>
public enum animType {
    GLOBALDESTROY       = 0,
    NOMOREMOVES         = 1,
    ARROWH              = 2,
    ARROWV              = 3,
    ARROWVH             = 4,
    ARROWTX             = 5,
    STAR                = 6,
    RAINBOW             = 7,
    BOMB                = 8,
    ROCKHIT             = 9,
    LOCKHIT             = 10,
    ICEHIT              = 11,
    SHADEHIT            = 12,
    CONVERTSPEC         = 13,
    TREASURECOLLECTED   = 14,
    IRONBOX             = 15
}

/// <summary>
/// Two on/off pairs, the first for effects and the second for music.
/// </summary>
public enum soundButtonType {
    FX_ON       = 0,
    FX_OFF      = 1,
    MUSIC_ON    = 2,
    MUSIC_OFF   = 3
}
