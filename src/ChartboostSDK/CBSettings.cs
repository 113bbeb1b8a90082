/*
 * Declares enums used with the Chartboost SDK for status bar behavior, click errors and level
 * types.
 */
using ChartboostSDK;
using UnityEngine;

namespace ChartboostSDK
{
    //
    // Enums
    //
    public enum CBStatusBarBehavior
    {
        Ignore,
        RespectButtons,
        Respect,
    }

    public enum CBClickError
    {
        UriInvalid,
        UriUnrecognized,
        AgeGateFailure,
        Internal
    }

    public enum CBLevelType
    {
        /// <summary>
        /// Numbering starts at 1, so 0 names no level type.
        /// </summary>
        HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA = 2,
        CHARACTER_LEVEL = 3,
        OTHER_SEQUENTIAL = 4,
        OTHER_NONSEQUENTIAL = 5
    }
}
