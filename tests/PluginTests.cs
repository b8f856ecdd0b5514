/*
 * Checks with xUnit how the plug-in changes UIShatter clicks under its OneClick, KeepButtons and
 * Cooldown settings, counting onShatter actions and reading the private _hits through Harmony's
 * AccessTools. The static constructor adds one plug-in shared by all tests. Button resets the
 * shared settings, with Cooldown at 0, before it builds each button, and Click asserts both counts
 * after one press.
 */
using CrackQuickMenus;
using HarmonyLib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PluginTests
{
    private int actions;

    static PluginTests() => new GameObject("BepInEx").AddComponent<Plugin>();

    private UIShatter Button(bool oneClick, bool keepButtons, Transform parent = null)
    {
        Plugin.OneClick.Value = oneClick;
        Plugin.KeepButtons.Value = keepButtons;
        Plugin.Cooldown.Value = 0f;
        var gameObject = new GameObject("Button");
        gameObject.transform.parent = parent;
        gameObject.AddComponent<Selectable>();
        var button = gameObject.AddComponent<UIShatter>();
        button.onShatter.AddListener(() => actions++);
        return button;
    }

    private void Click(UIShatter button, int actionsAfter, int hitsAfter, PointerEventData.InputButton input = default)
    {
        button.OnPointerDown(new PointerEventData { button = input });
        Assert.Equal((actionsAfter, hitsAfter), (actions, AccessTools.FieldRefAccess<UIShatter, int>("_hits")(button)));
    }

    [Fact]
    public void FirstClickActsAndTheButtonStays()
    {
        var button = Button(true, true);
        Click(button, 1, 0);
        Click(button, 2, 0);
    }

    [Fact]
    public void RepeatClickWithinCooldownIsIgnored()
    {
        var button = Button(true, true);
        // Set after Button, because Button resets Cooldown to 0.
        Plugin.Cooldown.Value = 60f;
        Click(button, 1, 0);
        Click(button, 1, 0);
    }

    [Fact]
    public void WithoutOneClickTheShatteringHitActsAndTheButtonStays()
    {
        var button = Button(false, true);
        Click(button, 0, 1);
        Click(button, 0, 2);
        // The third press reaches the stub's three hits, so the action runs and the hit count is
        // expected back at 0.
        Click(button, 1, 0);
    }

    [Fact]
    public void WithoutKeepButtonsTheFirstClickShatters()
    {
        var button = Button(true, false);
        Click(button, 1, 3);
        // Holds only because the stub's == treats a destroyed object as null.
        Assert.True(button == null);
    }

    [Fact]
    public void RightClicksAndDreamButtonsAreLeftToTheGame()
    {
        // Both cases expect the game's own path: one hit and no action.
        Click(Button(true, true), 0, 1, PointerEventData.InputButton.Right);
        Click(Button(true, true, new GameObject("Dream").AddComponent<DreamUI>().transform), 0, 1);
    }
}
