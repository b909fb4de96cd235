// Stand-in for NGUI's UILabel and Spine's SkeletonAnimation: they hold what a player would see.
using UnityEngine;

public class UILabel : Placeholder
{
    public string text = "";
}

public class SkeletonAnimation : Placeholder
{
    public string AnimationName;
}
