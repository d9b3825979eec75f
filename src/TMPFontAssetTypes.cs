/*
 * Declares an enum of three font asset names, numbered 0 to 2.
 */
using TMPro;
using UnityEngine;

public enum TMPFontAssetTypes
    {
        LiberationSansSDF,
        BangersSDF,
        CCBellyLaughSDF
    };
