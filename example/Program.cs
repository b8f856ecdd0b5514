// The host's part: loads the plug-in and passes each input line to a button as a click.
using CrackQuickMenus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

new GameObject("BepInEx").AddComponent<Plugin>();
var buttons = new Dictionary<string, UIShatter>();
foreach (string name in new[] { "Play", "Quit", "Dream" })
{
    var gameObject = new GameObject(name);
    // Putting the Dream button under a DreamUI object makes it a dream-menu button, which the
    // tests expect the plug-in to leave to the game.
    if (name == "Dream")
        gameObject.transform.parent = new GameObject("DreamUI").AddComponent<DreamUI>().transform;
    gameObject.AddComponent<Selectable>();
    buttons[name] = gameObject.AddComponent<UIShatter>();
    // Each pass of foreach has its own name variable, so each listener prints its own button's
    // name.
    buttons[name].onShatter.AddListener(() => Console.WriteLine($"{name} acts"));
}

for (string line; (line = Console.ReadLine()) != null;)
{
    Console.WriteLine($"> {line}");
    // Takes the last word, so "right Play" selects Play, and a one-word line is the name itself.
    string name = line.Split(' ')[^1];
    var click = new PointerEventData();
    if (line.StartsWith("right "))
        click.button = PointerEventData.InputButton.Right;
    // The stub's != treats a shattered, destroyed button as null, so it counts as absent though it
    // stays in the dictionary.
    if (buttons.TryGetValue(name, out UIShatter button) && button != null)
        button.OnPointerDown(click);
    else
        Console.WriteLine($"{name} is no button on screen");
}
