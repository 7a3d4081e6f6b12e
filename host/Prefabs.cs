using System.Collections.Generic;
using OS;
using TMPro;
using UnityEngine;
using static Host.Scenes;

namespace Host;

public static class Prefabs
{
    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    public static PlatformDrawer Platform(Transform parent)
    {
        var root = Obj("Platform", parent);
        var pd = root.AddComponent<PlatformDrawer>();
        var t = root.transform;
        Tagged(SpriteObj("MainDrawing", t).gameObject, "PlatformMainDrawing");
        Tagged(SpriteObj("Lights", t).gameObject, "PlatformLights");
        Tagged(SpriteObj("Landing", t).gameObject, "PlatformLanding");
        Tagged(SpriteObj("Transformation", t).gameObject, "PlatformTransformation");
        Tagged(SpriteObj("Message", t).gameObject, "PlatformMessage");
        Tagged(SpriteObj("TapFX", t).gameObject, "TapFX");
        Tagged(Obj("Debug", t, false), "PlatformDebug").AddComponent<TextMeshPro>();
        pd.platformLabel = Tagged(Obj("Label", t), "PlatformLabel").AddComponent<TextMeshPro>();
        Obj("Animation", t).AddComponent<Animator>();
        pd.alert = SpriteObj("alert", t, false).transform;
        pd.Production = SpriteObj("Production", t, false).transform;
        pd.Karma = SpriteObj("Karma", t, false).transform;
        pd.Safety = Obj("Safety", t).AddComponent<SafetyLevelDrawer>();
        pd.Safety.Containers = new List<SafetyLevelDrawer.ImageContainer>();
        for (int i = 1; i <= 10; i++)
            pd.Safety.Containers.Add(new SafetyLevelDrawer.ImageContainer { Square = SpriteObj("Square" + i, pd.Safety.transform) });
        pd.Source = root.AddComponent<AudioSource>();
        return pd;
    }

    public static Transform Island(string name, Transform parent) => SpriteObj(name, parent).transform;

    public static ShipCommander Ship(Transform parent)
    {
        var ship = Obj("Ship", parent).AddComponent<ShipCommander>();
        var vehicle = Tagged(SpriteObj("Vehicle", ship.transform).gameObject, "VehicleContainer");
        vehicle.AddComponent<AudioSource>();
        ship.ShipAlternatives = new[] { Placeholder("ShipAlternative1"), Placeholder("ShipAlternative2"), Placeholder("ShipAlternative3") };
        ship.LeftTrail = SpriteObj("LeftTrail", ship.transform);
        ship.RightTrail = SpriteObj("RightTrail", ship.transform);
        return ship;
    }

    public static AircraftCommander Helicopter(Transform parent)
    {
        var heli = Obj("Helicopter", parent).AddComponent<AircraftCommander>();
        heli.LeftAircraftAnim = SpriteObj("LeftAircraftAnim", heli.transform).gameObject;
        heli.RightAircraftAnim = SpriteObj("RightAircraftAnim", heli.transform).gameObject;
        heli.Source = heli.gameObject.AddComponent<AudioSource>();
        return heli;
    }
}
