// Scene 0, "Boot": the scene switcher with its loading background and menu music, the ads, the
// store links and the billing listener. The switcher loads the main menu itself.
using Solvedor;
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void BuildBoot()
		{
			// SceneConnector keeps itself in Start; LoadingBG is found by name under it.
			GameObject connector = Obj("SceneConnector");
			// The menu music plays on awake, as its AudioSource is set to.
			Add<AudioSource>(connector, a => { a.clip = new AudioClip { name = "MenuMusic" }; a.Play(); });
			Add<SceneConnector>(connector);
			Add<CartoonImage2D>(Obj("LoadingBG", connector.transform));

			// AdsSettings keeps itself in Awake (the first instance).
			Add<AdsSettings>(Obj("AdsSettings"));

			// The store links and the billing listener serve every later scene: they are kept.
			GameObject config = Obj("Config");
			Add<Config>(config);
			Add<DontDestroyOnLoad>(config);

			GameObject billing = Obj("OpenIABTest");
			Add<OpenIABTest>(billing);
			Add<DontDestroyOnLoad>(billing);
		}
	}
}
