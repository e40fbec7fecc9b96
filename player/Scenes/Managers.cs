using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The persistent managers the game expects in its scenes; the singletons keep the first copy and the
// copies that later scenes bring destroy themselves, as in the game's Unity scenes.
public static partial class Scenes
{
	static void Managers()
	{
		var plugin = new GameObject("Plugin").AddComponent<PluginScript>();
		plugin.zalrivia = plugin.inApp = plugin.tracker = plugin.gameCenter = plugin.pub = plugin.cloud = true;
		plugin.idApp = "app-id";
		// One banner a device type; the plugin adds the one for this screen.
		plugin.listPubAndroid = new List<PubAndroid>();
		foreach (PubChooser.DeviceType device in new[] { PubChooser.DeviceType.BigTablet, PubChooser.DeviceType.SmallTablet, PubChooser.DeviceType.Phone })
			plugin.listPubAndroid.Add(new PubAndroid { device = device, identifier = "banner-" + device, provider = AdProvider.ADMOBMEDIATION, type = AdType.BANNER, posX = AdPos.CENTER_HORIZONTAL, posY = AdPos.BOTTOM });
		plugin.listInApp = new List<InApp> { new InApp { identifier = MyInApp.androidInAppPurchaseName.ToLower() } };

		// Under "Plugin", a root GameManager.ForceLoadLevel keeps: the sounds live through a retry or the next level.
		GameObject audio = Host.Child(plugin.gameObject, "AudioScript");
		audio.AddComponent<AudioSource>();
		FillClips(audio.AddComponent<AudioScript>());

		var music = new GameObject("MusicPlayer");
		var source = music.AddComponent<AudioSource>();
		source.clip = Clip("music", 120f);
		source.loop = true;
		music.AddComponent<MusicPlayer>();

		var ads = new GameObject("UnityAdsManager").AddComponent<UnityAdsManager>();
		GameObject notice = Host.Prefab("UIRootNoAdsAvailable");
		notice.AddComponent<UIRoot>();
		ads.uirootNoVideoPrefab = notice.AddComponent<UIRootNoAdsAvailable>();

		new GameObject("iCloudManager").AddComponent<iCloudManager>();
	}

	static AudioClip Clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	// Gives each public AudioClip field of a script a one-second clip named after the field.
	static void FillClips(MonoBehaviour script)
	{
		foreach (FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(script, Clip(f.Name, 1f));
	}
}
