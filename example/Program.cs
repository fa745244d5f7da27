// Plays the engine's part for the menu scene: loads it, takes clicks from standard input, one a line
// ("Upgrade OnBuyClick 2": the object, its script's public method and a whole number where the
// method takes one), and prints the screen as text after the load and after each click.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

string loading = null;
SceneManager.sceneLoading += name => loading = name;
var scene = Load();
for (string line; (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    Click(scene, words);
    Show(scene, -1);
    if (loading != null)
    {
        var bike = MenuScene.Bike();
        bike.gameObject.SetActive(true);
        Console.WriteLine("[" + loading + "] bike colour " + bike.mat.color);
        loading = null;
        Console.WriteLine("-- back to the menu scene --");
        scene.SetActive(false);
        scene = Load();
    }
}

static GameObject Load()
{
    var scene = MenuScene.Build();
    scene.SetActive(true);
    Show(scene, -1);
    return scene;
}

static void Click(GameObject scene, string[] words)
{
    var target = Find(scene, words[0]);
    if (target == null)
    {
        Console.Error.WriteLine("No active object " + words[0]);
        return;
    }
    var name = words.Length > 1 ? words[1] : "";
    foreach (var script in target.GetComponents<MonoBehaviour>())
    {
        var method = script.GetType().GetMethod(name);
        if (method == null)
            continue;
        try
        {
            method.Invoke(script, words.Skip(2).Select(w => (object)int.Parse(w)).ToArray());
        }
        catch (Exception e)
        {
            Console.Error.WriteLine((e.InnerException ?? e).Message);
        }
        return;
    }
    Console.Error.WriteLine(words[0] + " has no method " + name);
}

static GameObject Find(GameObject o, string name)
{
    if (!o.activeInHierarchy)
        return null;
    if (o.name == name)
        return o;
    for (int i = 0; i < o.transform.childCount; i++)
    {
        var found = Find(o.transform.GetChild(i).gameObject, name);
        if (found != null)
            return found;
    }
    return null;
}

// Every active object below the root, indented by depth, with its text, whether its button is on,
// and whether its music plays.
static void Show(GameObject o, int depth)
{
    if (!o.activeInHierarchy)
        return;
    if (depth < 0)
        Console.WriteLine("==== screen ====");
    else
    {
        var text = o.GetComponent<Text>();
        var button = o.GetComponent<Button>();
        var audio = o.GetComponent<AudioSource>();
        Console.WriteLine(new string(' ', 2 * depth) + o.name
            + (text != null ? " \"" + text.text + "\"" : "")
            + (button != null ? (button.interactable ? " [on]" : " [off]") : "")
            + (audio != null && audio.isPlaying ? " (music playing)" : ""));
    }
    for (int i = 0; i < o.transform.childCount; i++)
        Show(o.transform.GetChild(i).gameObject, depth + 1);
}
