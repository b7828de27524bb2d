/*
 * Holds a colour helper that steps every channel, alpha included, toward a target colour, plus
 * enumerations of colour slots, colour target kinds and AcelSupport levels.
 */
using UnityEngine;

namespace Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Each channel moves on its own by up to maxDistanceDelta, so channels with smaller gaps
        /// arrive first; e.g. from (0,0,0,1) toward (1,0.2,0,1) at 0.1 per call, green is done
        /// after 2 calls and red after 10.
        /// </summary>
        public static Color MoveTowards(Color startColor, Color targetColor, float maxDistanceDelta)
        {
            Color newColor = startColor;
            newColor.a = Mathf.MoveTowards(startColor.a, targetColor.a, maxDistanceDelta);
            newColor.r = Mathf.MoveTowards(startColor.r, targetColor.r, maxDistanceDelta);
            newColor.g = Mathf.MoveTowards(startColor.g, targetColor.g, maxDistanceDelta);
            newColor.b = Mathf.MoveTowards(startColor.b, targetColor.b, maxDistanceDelta);

            return newColor;
        }
    }
}

public enum ColorEnum
{
    BackGroundColor,
    GroundColor,
    PlayerColor,
    StartPlatformColor,
    BadPlatformColor,
    NeedTouchPlatformColor,
    FinishPlatformColor,
    TextColor,
    GroundOutlineColor,
    Slippery,
    HiddenPlatform,
    BouncinessPlatform,
    ParticlesBackGroundColor
}

public enum ColorType
{
    SpriteRenderer,
    Image,
    Text,
    Particle,
    Camera
}

public enum AcelSupport
{
    FullAcel,
    HalfAcel,
    OffAcel
}
