// The host's part: takes the menu's choice of level and bus, loads GameBus and plays the player's
// commands, one a line, until the input ends. See the README for the commands.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Start(int.Parse(args[0]), int.Parse(args[1]));
// The first frame is drawn before the player can act.
SceneLoop.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	try
	{
		if (words.Length > 0)
			Play(words);
	}
	catch (Exception e)
	{
		Console.WriteLine("bad line \"" + line + "\": " + e.Message);
	}
}

static void Play(string[] w)
{
	switch (w[0])
	{
		case "tap": Find(w[1]).SendMessage(w[2], w.Length > 3 ? int.Parse(w[3]) : null); break;
		case "key": SceneLoop.key = Enum.Parse<KeyCode>(w[1]); SceneLoop.Frame(); break;
		case "swipe": SceneLoop.swipe = float.Parse(w[1]); SceneLoop.Frame(); break;
		case "slide": Find(w[1]).GetComponent<Slider>().value = float.Parse(w[2]); break;
		case "enter": SceneLoop.Touch(Find(w[1]), ColliderOf(w[2])); break;
		case "exit": SceneLoop.Leave(Find(w[1]), ColliderOf(w[2])); break;
		case "hit": GameObject.FindWithTag("Vehicle").SendMessage("OnCollisionEnter", new Collision { gameObject = Find(w[1]) }); break;
		case "wait": SceneLoop.Run(float.Parse(w[1])); break;
		case "screen": Show(); break;
		default: throw new Exception("unknown command");
	}
}

static GameObject Find(string name)
{
	return GameObject.Find(name) ?? throw new Exception("no active object " + name);
}

static Collider ColliderOf(string name)
{
	return Find(name).GetComponent<Collider>() ?? throw new Exception(name + " has no collider");
}

// What a player sees and hears: the active objects, with texts, image fills and sounds, the
// camera's place and what the game saved.
static void Show()
{
	foreach (GameObject root in SceneLoop.objects.FindAll(o => o.transform.parent == null))
		ShowObject(root.transform, "");
	Console.WriteLine("camera at " + GameObject.FindWithTag("MainCamera").transform.position);
	Console.WriteLine("saved: score " + PlayerPrefs.GetInt("BUSSIMULATOR") + ", levels unlocked " + PlayerPrefs.GetInt(StaticVariables.prefs_Lvls));
}

static void ShowObject(Transform shown, string indent)
{
	if (!shown.gameObject.activeSelf)
		return;
	string line = indent + shown.gameObject.name;
	Text text = shown.GetComponent<Text>();
	Image image = shown.GetComponent<Image>();
	Rigidbody body = shown.GetComponent<Rigidbody>();
	AudioSource sound = shown.GetComponent<AudioSource>();
	Slider slider = shown.GetComponent<Slider>();
	if (text)
		line += " \"" + text.text + "\"" + (text.enabled ? "" : " (hidden)");
	if (image)
		line += " fill " + image.fillAmount.ToString("0.00") + (image.enabled ? "" : " (hidden)") + (image.raycastTarget ? "" : " (not tappable)");
	if (shown.localScale.x != 1)
		line += " scale " + shown.localScale.x.ToString("0.00");
	if (body && body.isKinematic)
		line += " (frozen)";
	if (sound)
		line += (sound.isPlaying ? " playing" : " stopped") + " at volume " + sound.volume.ToString("0.00");
	if (slider)
		line += " slider " + slider.value.ToString("0.00");
	Console.WriteLine(line);
	foreach (Transform child in shown)
		ShowObject(child, indent + "  ");
}
