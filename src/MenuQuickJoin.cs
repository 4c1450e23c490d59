/*
 * Adds a configurable main-menu button that queues a join to one fixed dedicated server. Register
 * binds the config entries; until it runs, IsEnabled is false and nothing is added. A Harmony
 * postfix on FejdStartup.SetupGui clones the "Start game" button, moves it to the top of the menu
 * and wires it to OnQuickJoinClicked. The click writes the password and server address into the
 * startup screen through reflection, then switches to character selection. The clone is cached so
 * later SetupGui calls refresh it instead of cloning again.
 */
using System;
using System.Reflection;
using BepInEx.Configuration;
using HarmonyLib;
using UnityEngine;
using UnityEngine.UI;

namespace Vikings_Extras
{
    internal static class MenuQuickJoin
    {
        /// <summary>
        /// All entries stay null until Register runs, which is why every reader uses
        /// null-conditional access.
        /// </summary>
        internal static ConfigEntry<bool> Enabled;
        internal static ConfigEntry<string> ButtonText;
        internal static ConfigEntry<string> IP;
        internal static ConfigEntry<int> Port;
        internal static ConfigEntry<string> Password;
        internal static ConfigEntry<string> ButtonColor;

        /// <summary>
        /// The cloned menu button, reused across SetupGui calls.
        /// </summary>
        private static GameObject _quickJoinButton;

        /// <summary>
        /// Gives by-reference access to the private queued-join field so it can be assigned
        /// directly.
        /// </summary>
        private static readonly AccessTools.FieldRef<FejdStartup, ServerJoinData> FR_m_queuedJoinServer =
            AccessTools.FieldRefAccess<FejdStartup, ServerJoinData>("m_queuedJoinServer");

        private static readonly MethodInfo MI_HideAll =
            AccessTools.Method(typeof(FejdStartup), "HideAll");

        private static readonly MethodInfo MI_ShowCharacterSelection =
            AccessTools.Method(typeof(FejdStartup), "ShowCharacterSelection");

        internal static void Register(ConfigFile config)
        {
            Enabled = config.Bind("02 - Quick Join", "Enabled", true,
                "Adds a main menu button that connects directly to the server.");
            ButtonText = config.Bind("02 - Quick Join", "ButtonText", "Conectar Fjordheim",
                "Text displayed on the main menu button.");
            ButtonColor = config.Bind("02 - Quick Join", "ButtonColor", "#8CFF8CFF",
                "Button text color in HEX. Example: #8CFF8CFF. If invalid, the default template color is kept.");
            IP = config.Bind("02 - Quick Join", "IP", "127.0.0.1", "Server IP address.");
            Port = config.Bind("02 - Quick Join", "Port", 2456, "Server game port.");
            Password = config.Bind("02 - Quick Join", "Password", "", "Server password (leave empty if none).");
        }

        private static bool IsEnabled() => Enabled?.Value == true;

        private static void TryApplyButton(FejdStartup fs)
        {
            if (fs?.m_menuList == null) return;

            // Unity's bool test is false once the object is destroyed; a live but detached clone
            // is dropped and rebuilt below.
            if (_quickJoinButton)
            {
                if (_quickJoinButton.transform.parent == null)
                    _quickJoinButton = null;
                else
                {
                    SetButtonText(_quickJoinButton, ButtonText?.Value ?? "Conectar");
                    Button existingButton = _quickJoinButton.GetComponent<Button>()
                        ?? _quickJoinButton.GetComponentInChildren<Button>(includeInactive: true);
                    if (existingButton)
                    {
                        // Clearing first keeps a single click handler however often the menu is
                        // set up.
                        existingButton.onClick.RemoveAllListeners();
                        existingButton.onClick.AddListener(OnQuickJoinClicked);
                        existingButton.interactable = true;
                    }

                    _quickJoinButton.transform.SetSiblingIndex(0);
                    return;
                }
            }

            // If the menu hierarchy lacks this path, no button is added.
            Transform startBtn = fs.m_menuList.transform.Find("MenuEntries/Start game");
            if (!startBtn) return;

            Button btn = startBtn.GetComponent<Button>();
            if (!btn || !btn.transform.parent) return;

            GameObject go = UnityEngine.Object.Instantiate(btn.gameObject, btn.transform.parent, false);
            go.name = "RD_QuickJoinButton";
            go.SetActive(true);

            Button vbtn = go.GetComponent<Button>()
                ?? go.GetComponentInChildren<Button>(includeInactive: true);

            // A clone without a Button is removed so no inert copy stays in the menu.
            if (!vbtn)
            {
                UnityEngine.Object.Destroy(go);
                return;
            }

            vbtn.onClick.RemoveAllListeners();
            vbtn.navigation = btn.navigation;
            vbtn.transition = btn.transition;
            vbtn.interactable = true;
            vbtn.onClick.AddListener(OnQuickJoinClicked);

            SetButtonText(go, ButtonText?.Value ?? "Conectar");
            // Index 0 puts the button first among the menu entries.
            go.transform.SetSiblingIndex(0);

            _quickJoinButton = go;
        }

        private static void OnQuickJoinClicked()
        {
            // Checked again because the option can be switched off after the button already
            // exists.
            if (!IsEnabled()) return;

            FejdStartup fs = FejdStartup.m_instance;
            if (!fs) return;

            string ip = IP?.Value?.Trim() ?? "";
            int port = Port?.Value ?? 2456;
            string pwd = Password?.Value ?? "";

            if (string.IsNullOrEmpty(ip)) return;
            // This range keeps the ushort cast below from wrapping; 70000 would otherwise become
            // port 4464.
            if (port < 1 || port > 65535) return;

            FejdStartup.ServerPassword = pwd;

            var joinServer = new ServerJoinData(new ServerJoinDataDedicated(ip, (ushort)port));
            FR_m_queuedJoinServer(fs) = joinServer;

            // Hiding the menus comes before showing character selection; a method that was not
            // found is skipped.
            MI_HideAll?.Invoke(fs, Array.Empty<object>());
            MI_ShowCharacterSelection?.Invoke(fs, Array.Empty<object>());
        }

        /// <summary>
        /// Handles both legacy Text and TextMeshPro on the "Text" child, since the cloned template
        /// may carry either.
        /// </summary>
        private static void SetButtonText(GameObject go, string text)
        {
            Transform textChild = go.transform.Find("Text");
            if (!textChild) return;

            // An unparsable colour leaves the template's colour in place.
            bool hasButtonColor = TryGetButtonColor(out Color buttonColor);

            UnityEngine.UI.Text legacy = textChild.GetComponent<UnityEngine.UI.Text>();
            if (legacy)
            {
                legacy.text = text;
                if (hasButtonColor)
                    legacy.color = buttonColor;
            }

            TMPro.TMP_Text tmp = textChild.GetComponent<TMPro.TMP_Text>();
            if (tmp)
            {
                tmp.text = text;
                if (hasButtonColor)
                {
                    tmp.color = buttonColor;
                    tmp.faceColor = buttonColor;
                    // With a vertex gradient on, its corner colours would tint the configured
                    // colour.
                    tmp.enableVertexGradient = false;
                }
                // Rebuilds the text mesh at once so the new text and colour show immediately.
                tmp.ForceMeshUpdate(true, true);
            }
        }

        private static bool TryGetButtonColor(out Color color)
        {
            color = default(Color);
            string rawColor = ButtonColor?.Value?.Trim() ?? "";
            if (string.IsNullOrEmpty(rawColor)) return false;
            // "#8CFF8CFF" parses to roughly (0.55, 1, 0.55, 1), a light green; empty input returns
            // false before parsing.
            return ColorUtility.TryParseHtmlString(rawColor, out color);
        }

        [HarmonyPatch(typeof(FejdStartup), "SetupGui")]
        private static class Patch_FejdStartup_SetupGui
        {
            /// <summary>
            /// Runs after each SetupGui, so the button is added or refreshed whenever the menu is
            /// built.
            /// </summary>
            private static void Postfix(FejdStartup __instance)
            {
                if (!IsEnabled()) return;
                TryApplyButton(__instance);
            }
        }
    }
}
