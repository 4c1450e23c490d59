// Stand-in for the LocalizationManager library (not served anywhere): written from the plug-in's
// call. Localizer.Load reads the plug-in's embedded translations/<Language>.yml files and adds
// their words to the game's Localization whenever that language is selected (English otherwise).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using YamlDotNet.Serialization;

namespace LocalizationManager
{
	public static class Localizer
	{
		private static readonly Dictionary<string, Dictionary<string, string>> s_languages = new();
		private static bool s_hooked;

		public static void Load() => Load(Assembly.GetCallingAssembly());

		private static void Load(Assembly assembly)
		{
			var deserializer = new DeserializerBuilder().IgnoreUnmatchedProperties().Build();
			foreach (string resource in assembly.GetManifestResourceNames().Where(r => r.Contains(".translations.") && r.EndsWith(".yml")))
			{
				string language = resource.Split('.')[^2];
				using var reader = new StreamReader(assembly.GetManifestResourceStream(resource)!);
				var words = deserializer.Deserialize<Dictionary<string, string>>(reader) ?? new Dictionary<string, string>();
				if (!s_languages.TryGetValue(language, out var all)) s_languages[language] = all = new Dictionary<string, string>();
				foreach (var word in words) all[word.Key] = word.Value;
			}

			if (!s_hooked)
			{
				s_hooked = true;
				Localization.OnLanguageChange += Apply;
			}

			Apply();
		}

		private static void Apply()
		{
			var localization = Localization.instance;
			if (!s_languages.TryGetValue(localization.GetSelectedLanguage(), out var words) && !s_languages.TryGetValue("English", out words))
				return;
			foreach (var word in words) localization.AddWord(word.Key, word.Value);
		}
	}
}
