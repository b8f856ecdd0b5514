/*
 * Changes how clickable shattering UI elements behave when they are menu buttons, meaning they
 * carry a Selectable and have no DreamUI parent. Awake binds three config settings and then
 * applies the Harmony patches. The Prefix on UIShatter.OnPointerDown reads those settings on each
 * click. Returning true lets the game's own handler run, and returning false skips it. When
 * buttons are kept, the prefix raises the button's shatter event itself, so the action fires but
 * the button is not destroyed.
 */
using System.Linq;
using BepInEx;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CrackQuickMenus
{
    [BepInPlugin(Guid, Name, Version)]
    public class Plugin : BaseUnityPlugin
    {
        public const string Guid = "com.pelvitra.crackui.quickmenus";
        public const string Name = "CRACK Quick Menus";
        public const string Version = "0.1.0";

        internal static ConfigEntry<bool> OneClick;
        internal static ConfigEntry<bool> KeepButtons;
        internal static ConfigEntry<float> Cooldown;

        private void Awake()
        {
            OneClick = Config.Bind("Menus", "OneClick", true,
                "Menu buttons act on the first click.");
            KeepButtons = Config.Bind("Menus", "KeepButtons", true,
                "Menu buttons stay on screen after a click instead of shattering.");
            Cooldown = Config.Bind("Menus", "Cooldown", 0.25f,
                "Seconds a kept button ignores further clicks after acting (stops accidental double clicks).");

            // The settings are bound before patching because the prefix reads their values on
            // every click.
            new Harmony(Guid).PatchAll(typeof(Plugin).Assembly);
            Logger.LogInfo($"{Name} {Version} loaded, OneClick = {OneClick.Value}, KeepButtons = {KeepButtons.Value}");
        }
    }

    [HarmonyPatch(typeof(UIShatter), nameof(UIShatter.OnPointerDown))]
    internal static class ShatterClick
    {
        /// <summary>
        /// These handles reach private UIShatter fields and are resolved once, when the class is
        /// first used.
        /// </summary>
        private static readonly AccessTools.FieldRef<UIShatter, int> Hits =
            AccessTools.FieldRefAccess<UIShatter, int>("_hits");
        private static readonly AccessTools.FieldRef<UIShatter, int> HitsToShatter =
            AccessTools.FieldRefAccess<UIShatter, int>("_hitsToShatter");
        private static readonly AccessTools.FieldRef<UIShatter, bool> Shattered =
            AccessTools.FieldRefAccess<UIShatter, bool>("_shattered");
        private static readonly AccessTools.FieldRef<UIShatter, bool> Pending =
            AccessTools.FieldRefAccess<UIShatter, bool>("_pending");
        private static readonly AccessTools.FieldRef<UIShatter, UnityEvent> OnShatter =
            AccessTools.FieldRefAccess<UIShatter, UnityEvent>("_onShatter");
        private static readonly AccessTools.FieldRef<UIShatter, SoundDefinition> CrackSound =
            AccessTools.FieldRefAccess<UIShatter, SoundDefinition>("_crackSound");

        private static readonly System.Action<UIShatter> Shake =
            AccessTools.MethodDelegate<System.Action<UIShatter>>(
                AccessTools.Method(typeof(UIShatter), "Shake"));
        private static readonly System.Action<UIShatter, float> SnapCrack =
            AccessTools.MethodDelegate<System.Action<UIShatter, float>>(
                AccessTools.Method(typeof(UIShatter), "SnapCrack"));

        /// <summary>
        /// Maps each kept button to the unscaled time its action last fired, which the cooldown
        /// check uses.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<UIShatter, float> lastFired =
            new System.Collections.Generic.Dictionary<UIShatter, float>();

        /// <summary>
        /// Passing true also finds DreamUI on inactive parents, so those elements are never treated
        /// as menu buttons.
        /// </summary>
        private static bool IsMenuButton(UIShatter s) =>
            s.GetComponent<Selectable>() != null && s.GetComponentInParent<DreamUI>(true) == null;

        private static bool Prefix(UIShatter __instance, PointerEventData eventData)
        {
            UIShatter shatter = __instance;
            // A null eventData counts as a left click and goes on to the checks below.
            if (Shattered(shatter) || Pending(shatter) ||
                (eventData != null && eventData.button != PointerEventData.InputButton.Left) ||
                !IsMenuButton(shatter))
                return true;

            if (!Plugin.KeepButtons.Value)
            {
                if (Plugin.OneClick.Value)
                    Hits(shatter) = Mathf.Max(Hits(shatter), HitsToShatter(shatter) - 1);
                return true;
            }

            // With 3 hits needed, a click at 0 or 1 hits passes through to be counted, and a click
            // at 2 hits fires below without shattering.
            if (!Plugin.OneClick.Value && Hits(shatter) + 1 < HitsToShatter(shatter))
                return true;

            float now = Time.unscaledTime;
            // Unscaled time keeps the cooldown working while the game is paused. Returning false
            // swallows the extra click.
            if (lastFired.TryGetValue(shatter, out float last) && now - last < Plugin.Cooldown.Value)
                return false;
            if (lastFired.Count > 64)
            {
                // Destroyed Unity objects compare equal to null, so this prunes buttons that are
                // gone once the map holds more than 64 entries.
                lastFired.Keys.Where(k => k == null).ToList()
                    .ForEach(k => lastFired.Remove(k));
            }
            lastFired[shatter] = now;

            // Zeroing the hits lets each later click start the count again.
            Hits(shatter) = 0;
            SnapCrack(shatter, 0f);
            Shake(shatter);
            SoundFX.Play(CrackSound(shatter));
            OnShatter(shatter)?.Invoke();
            return false;
        }
    }
}
