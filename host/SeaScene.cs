using System;
using System.Collections.Generic;
using Colorful;
using OS;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZENROZA;
using AudioConfiguration = OS.AudioConfiguration;
using static Host.Scenes;

namespace Host;

public static class SeaScene
{
    public static void Build()
    {
        var c = BuildCommon();
        var canvas = c.Canvas;
        var cg = c.Configuration;

        var prefabs = Obj("Prefabs", null, false).transform;
        var world = Obj("SeaWorldElements").AddComponent<SeaWorldElements>();
        world.ElementsRoot = Obj("Elements").transform;
        world.PlatformPrefab = Prefabs.Platform(prefabs);
        world.SmallIslandPrefab = Prefabs.Island("SmallIsland", prefabs);
        world.MediumIslandPrefab = Prefabs.Island("MediumIsland", prefabs);
        cg.ShipPrefab = Prefabs.Ship(prefabs);
        cg.HelicopterPrefab = Prefabs.Helicopter(prefabs);

        var cameraObject = Obj("MainCamera");
        cameraObject.tag = "MainCamera";
        var camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = cg.DefaultCameraSize;
        camera.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<FollowCamera>();
        var glitch = cameraObject.AddComponent<Glitch>();
        glitch.enabled = false;

        Obj("VirtualGrid").AddComponent<VirtualGrid>();
        Obj("OffshoreWorldGenerator").AddComponent<OffshoreWorldGenerator>();
        Obj("SeaSceneManager").AddComponent<SeaSceneManager>();

        var weather = Obj("WeatherManager").AddComponent<WeatherManager>();
        weather.Waves = SpriteObj("Sea", c.Backdrop).gameObject.AddComponent<_2dxFX_Distortion>();

        var ships = Obj("ShipAndAircraftManager");
        var traffic = ships.AddComponent<ShipAndAircraftManager>();
        FillSprites(traffic);
        traffic.RightAircraft = SpriteObj("RightAircraft", ships.transform).transform;
        traffic.LeftAircraft = SpriteObj("LeftAircraft", ships.transform).transform;

        FillSprites(Obj("MinistryManager").AddComponent<MinistryManager>());

        var ui = Obj("SeaSceneUIConfiguration").AddComponent<SeaSceneUIConfiguration>();
        ui.mainCameraFX = glitch;
        Hud(ui, canvas);
        ui.Zoom = Img("Zoom", canvas);
        ui.Zoom.color = new Color(1, 0, 0, 0);
        ui.FilterBlurPlatform = Blur("BlurPlatform", canvas);
        ui.ColorFilterPlatform = Filter("ColorFilterPlatform", canvas);
        ui.Platform = Group("Platform", canvas, false);
        Card(ui.Platform.transform, c.Audios);
        ui.FilterBlurSettings = Blur("BlurSettings", canvas);
        ui.ColorFilterSettings = Filter("ColorFilterSettings", canvas);
        ui.Settings = Group("Settings", canvas, false);
        Settings(ui.Settings.transform);
        ui.BackgroundMessage = Panel("BackgroundMessage", canvas, false);
        ui.Messages = Group("Messages", canvas, false);
        var messages = Obj("MessageManager").AddComponent<MessageManager>();
        messages.MessagePanel = ui.Messages;
        messages.MessageImage = Img("MessageImage", ui.Messages.transform);
        messages.Subtext = Label("Subtext", ui.Messages.transform);
        messages.ButtonOk = Btn("ButtonOk", ui.Messages.transform, "ButtonLabel", "OK", out messages.ButtonLabel);

        var progress = Obj("ProgressInfoManager").AddComponent<ProgressInfoManager>();
        progress.StateInfoPanel = Group("StateInfoPanel", canvas);
        ((RectTransform)progress.StateInfoPanel.transform).anchoredPosition = new Vector2(0, -600);
        progress.StateInfo = Label("StateInfo", progress.StateInfoPanel.transform);

        var winLose = Obj("WinLoseManager").AddComponent<WinLoseManager>();
        winLose.WinLosePanel = Group("WinLosePanel", canvas, false);
        var panel = winLose.WinLosePanel.transform;
        winLose.LostLayer = Panel("LostLayer", panel, false);
        winLose.WonLayer = Panel("WonLayer", panel, false);
        winLose.Text = Label("Text", panel);
        winLose.Debugger = Label("Debugger", panel);
        winLose.Debugger.gameObject.SetActive(false);
    }

    static RectTransform Blur(string name, Transform parent)
    {
        var image = Img(name, parent, false);
        image.material = new Material();
        image.material.name = name + "Material";
        return (RectTransform)image.transform;
    }

    static Image Filter(string name, Transform parent)
    {
        var image = Img(name, parent);
        image.color = new Color(0, 0, 0, 0);
        return image;
    }

    static void Hud(SeaSceneUIConfiguration ui, Transform canvas)
    {
        var hud = Panel("HUD", canvas);
        ui.CentralUI = hud;
        ui.Weather = Label("Weather", hud);
        ui.STABLE = Img("STABLE", hud, false);
        ui.WORSENING = Img("WORSENING", hud, false);
        ui.IMPROVING = Img("IMPROVING", hud, false);
        ui.ProductionLabel = Label("ProductionLabel", hud, "HUD_PRODUCTION");
        ui.Production = Label("Production", hud);
        ui.ReputationLabel = Label("ReputationLabel", hud, "HUD_REPUTATION");
        ui.Reputation = Label("Reputation", hud);
        ui.BudgetLabel = Label("BudgetLabel", hud, "HUD_BUDGET");
        ui.Budget = Label("Budget", hud);
        ui.Square1 = Img("Square1", hud);
        ui.Square2 = Img("Square2", hud);
        ui.Square3 = Img("Square3", hud);
        ui.Square4 = Img("Square4", hud);
        ui.Square5 = Img("Square5", hud);
        Btn("Map", hud);
        Btn("Progress", hud);
        Btn("SettingsButton", hud);
    }

    static void Card(Transform card, AudioConfiguration audios)
    {
        var pcm = Obj("PlatformCardManager").AddComponent<PlatformCardManager>();
        var prevention = Obj("PreventionActionManager").AddComponent<PreventionActionManager>();
        var containment = Obj("ContainmentActionManager").AddComponent<ContainmentActionManager>();
        containment.Audios = audios;

        pcm.PlatformName = Label("PlatformName", card);
        pcm.RemainingBarrels = Label("RemainingBarrels", card);
        pcm.TitleImage = prevention.TitleImage = containment.TitleImage = Img("TitleImage", card);
        pcm.Title = prevention.Title = containment.Title = Label("Title", card);
        pcm.Message = prevention.Message = containment.Message = Label("Message", card);
        pcm.ProblemType = Img("ProblemType", card);

        var values = Panel("Values", card);
        pcm.Values = values;
        pcm.TypeLabel = Label("TypeLabel", values, "PCARD_TYPE");
        pcm.ExtractionType = Img("ExtractionType", values);
        pcm.AgeLabel = Label("AgeLabel", values, "PCARD_AGE");
        pcm.Age = Label("Age", values);
        pcm.ProductionLabel = Label("ProductionLabel", values, "PCARD_PRODUCTION");
        pcm.Production = Label("Production", values);
        pcm.SeaColumnLabel = Label("SeaColumnLabel", values, "PCARD_SEA_COLUMN");
        pcm.SeaColumn = Label("SeaColumn", values);

        pcm.Safety = UI("Safety", card).AddComponent<SafetyLevelDrawer>();
        pcm.Safety.Containers = new List<SafetyLevelDrawer.ImageContainer>();
        for (int i = 1; i <= 10; i++)
            pcm.Safety.Containers.Add(new SafetyLevelDrawer.ImageContainer { SquareUI = Img("Square" + i, pcm.Safety.transform) });

        pcm.ControlPanelLabel = Label("ControlPanelLabel", card, "PCARD_CONTROL_PANEL");
        pcm.MonitorPrevention = Panel("MonitorPrevention", card);
        foreach (PreventiveActionType.PreventiveActionTypeNameConst name in Enum.GetValues(typeof(PreventiveActionType.PreventiveActionTypeNameConst)))
        {
            if (name == PreventiveActionType.PreventiveActionTypeNameConst.NONE) continue;
            var b = Btn(name.ToString(), pcm.MonitorPrevention);
            b.gameObject.tag = "PreventionActionButton";
            Img("Icon", b.transform).gameObject.tag = "MonitorActionIcon";
            Label("Count", b.transform);
        }
        pcm.MonitorContainment = Panel("MonitorContainment", card);
        foreach (ContainmentActionType.ContainmentActionTypeNameConst name in Enum.GetValues(typeof(ContainmentActionType.ContainmentActionTypeNameConst)))
        {
            if (name == ContainmentActionType.ContainmentActionTypeNameConst.NONE) continue;
            var b = Btn(name.ToString(), pcm.MonitorContainment);
            Img("Icon", b.transform).gameObject.tag = "MonitorActionIcon";
        }
        for (int i = 1; i <= 4; i++) Img("Border" + i, card).gameObject.tag = "MonitorBorderIcon";

        pcm.HandleAccident = Label("HandleAccident", card, "PCARD_HANDLE_ACCIDENT");
        pcm.MainAction = Btn("MainAction", card, "MainActionText", "", out pcm.MainActionText);
        pcm.SecondaryAction = prevention.SecondaryAction = containment.SecondaryAction =
            Btn("SecondaryAction", card, "SecondaryActionText", "", out var secondaryText);
        prevention.SecondaryActionText = containment.SecondaryActionText = secondaryText;
        pcm.LearnMore = Btn("LearnMore", card, "LearnMoreText", "PCARD_LEARN_MORE", out pcm.LearnMoreText);
        pcm.Close = Btn("Close", card);
        pcm.FeedbackContainer = Group("Feedback", card, false);
        pcm.FeedbackText = Label("FeedbackText", pcm.FeedbackContainer.transform);
    }

    static void Settings(Transform panel)
    {
        var s = Obj("SettingsManager").AddComponent<SettingsManager>();
        s.SettingsTextLabel = Label("SettingsTextLabel", panel, "SETTINGS_TEXT");
        Btn("AudioButton", panel, "AudioLabel", "", out s.AudioLabel);
        Btn("CreditsButton", panel, "SettingsCreditsLabel", "SETTINGS_CREDITS", out s.SettingsCreditsLabel);
        Btn("ReviewButton", panel, "SettingsReviewLabel", "SETTINGS_REVIEW", out s.SettingsReviewLabel);
        Btn("SiteButton", panel, "GoToSiteLabel", "SETTINGS_GO_TO_SITE", out s.GoToSiteLabel);
        Btn("QuitButton", panel, "SettingsQuitLabel", "SETTINGS_QUIT", out s.SettingsQuitLabel);
        Btn("RestartButton", panel);
        Btn("CloseButton", panel);
        s.Credits = Group("Credits", panel, false);
        var credits = s.Credits.transform;
        s.CreditText = Label("CreditText", credits, "CREDITS_TEXT");
        Btn("CreditButton1", credits, "CreditButton1Label", "CREDITS_BUTTON_1", out s.CreditButton1Label);
        Btn("CreditButton2", credits, "CreditButton2Label", "CREDITS_BUTTON_2", out s.CreditButton2Label);
        Btn("CloseCredits", credits);
    }
}
