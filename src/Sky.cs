/*
 * Declares serializable parameter groups for the day/night cycle, sky, sun, moon and clouds, which
 * show in the inspector. Of these groups, Sky reads only Cycle, using latitude, day of year and
 * hour to decide whether it is day. RenderAtDay and RenderAtNight poll that result.
 */
using System;
using UnityEngine;

[Serializable]
public class CycleParameters
{
    public float Latitude;
    /// <summary>
    /// The day test below does not read Longitude.
    /// </summary>
    public float Longitude;
    public float TimeOfDay = 12;
    public float JulianDate = 180;
}

[Serializable]
public class DayParameters
{
    public float RayleighMultiplier = 1;
    public float MieMultiplier = 0.1f;
    public float Brightness = 10;
    public float Haziness = 0.5f;
    public Color Color = Color.black;
}

[Serializable]
public class NightParameters
{
    public float Haziness = 0.5f;
    public Color Color = Color.black;
    public Color HazeColor = Color.black;
    public Color CloudColor = Color.clear;
}

[Serializable]
public class SunParameters
{
    public float LightIntensity = 0.75f;
    public float Falloff = 1.25f;
    public float Coloring = 0.25f;
}

[Serializable]
public class MoonParameters
{
    public float Phase;
    public float LightIntensity = 0.05f;
    public Color HaloColor = Color.black;
}

[Serializable]
public class CloudParameters
{
    public float Tone = 1.5f;
    public float Shading = 0.5f;
    public float Density = 1;
    public float Sharpness = 1;
    public float Speed1 = 0.5f;
    public float Speed2 = 1;
    public float Scale1 = 3;
    public float Scale2 = 7;
}

/// <summary>
/// It is day while the sun stands above the horizon for the cycle's latitude, day of the year and
/// hour.
/// </summary>
public class Sky : MonoBehaviour
{
    public CycleParameters Cycle = new CycleParameters();

    public bool IsDay
    {
        get
        {
            double rad = Math.PI / 180;
            double lat = Cycle.Latitude * rad;
            // Declination follows a cosine over the year. JulianDate 180 gives cos(2π/365·190) ≈
            // -0.99, so the declination is about +23.2°.
            double declination = -23.44 * rad * Math.Cos(2 * Math.PI / 365 * (Cycle.JulianDate + 10));
            // The hour angle moves 15° per hour from noon, so TimeOfDay 18 gives 90°.
            double hourAngle = 15 * rad * (Cycle.TimeOfDay - 12);
            // The expression is the sine of the sun's elevation. At latitude 0 and noon it equals
            // cos(declination), which is positive, so it is day. At latitude 0 and 6:00 it is
            // exactly 0, and the strict comparison counts that as night.
            return Math.Sin(lat) * Math.Sin(declination) + Math.Cos(lat) * Math.Cos(declination) * Math.Cos(hourAngle) > 0;
        }
    }

    public bool IsNight
    {
        get { return !IsDay; }
    }
}
