/*
 * Shared string and number constants: object tags, animation clip names, layer names, and level
 * and save settings.
 */
using UnityEngine;

/// <summary>
/// Tag names; Flag also passes the floor ones to LayerMask.NameToLayer, so those strings must match
/// layer names too.
/// </summary>
public class Tag
{
    public const string stage = "Stage";
    public const string heart = "Heart";
    public const string pushable = "Pushable";
    public const string deadZone = "DeadZone";
    public const string bothFloor = "BothFloor";
    public const string fireBoy = "FireBoy";
    public const string fireFloor = "FireFloor";
    public const string fireObstacle = "FireObstacle";
    public const string fireObstacleParent = "FireObstacleParent";
    public const string waterGirl = "WaterGirl";
    public const string waterFloor = "WaterFloor";
    public const string waterObstacle = "WaterObstacle";
    public const string bothObstacle = "BothObstacle";
    public const string waterObstacleParent = "WaterObstacleParent";
    public const string fireBoyBackground = "FireBoyBackground";
    public const string waterGirlBackground = "WaterGirlBackground";
}

/// <summary>
/// Animation state names; two of them contain spaces, which must match exactly.
/// </summary>
public class Clip
{
    public const string cry = "Cry";
    public const string jump = "Jump";
    public const string idle = "Idle";
    public const string walk = "Walk";
    public const string push = "Push";
    public const string dead = "Dead";
    public const string dance = "Dance";
    public const string stand = "Stand";
    public const string supportMove = "Support Move";
    public const string supportStand = "Support Stand";
}

public class Layer
{
    public const string inside = "Inside";
    public const string outside = "Outside";
}

public class Config
{
    /// <summary>
    /// Level bounds; startLevel is also the value UnlockLevel is seeded with on first read.
    /// </summary>
    public const int maxLevel = 30;
    public const int startLevel = 0;
    /// <summary>
    /// PlayerPrefs keys read and written by DataManagement.
    /// </summary>
    public const string skipCount = "SkipCount";
    public const string unlockLevel = "UnlockLevel";
    public const int skipCountDefault = 0;
}
