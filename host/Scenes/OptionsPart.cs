/*
 * Builds the Options screen under the UI canvas and hands its parts to the OptionsController on
 * the Controllers object. Build makes one row for each OptionType name, each row with its own
 * SelectionController and an On and an Off toggle. It fills three parallel arrays, so index i of
 * rows, onToggles and offToggles always belongs to the same option.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The options of scene "main": a row for each OptionType, in the enum's order, with an On and an Off toggle under
    /// the row's own SelectionController.
    /// </summary>
    public static class OptionsPart
    {
        public static void Build(MainScene.Parts parts)
        {
            GameObject screen = SceneTools.UI("Options", parts.UICanvas.transform);
            // Enum.GetNames returns the names in declaration order, so row i matches the option
            // the enum lists i-th; an empty enum leaves all three arrays empty.
            string[] names = Enum.GetNames(typeof(OptionType));
            GameObject[] rows = new GameObject[names.Length];
            SelectionSelectable[] onToggles = new SelectionSelectable[names.Length];
            SelectionSelectable[] offToggles = new SelectionSelectable[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                rows[i] = SceneTools.UI(names[i], screen.transform, typeof(SelectionController));
                onToggles[i] = Toggle("On", rows[i], "option_on");
                offToggles[i] = Toggle("Off", rows[i], "option_off");
            }
            OptionsController options = parts.Controllers.GetComponent<OptionsController>();
            SceneTools.Set(options, "options", rows);
            SceneTools.Set(options, "onToggles", onToggles);
            SceneTools.Set(options, "offToggles", offToggles);
        }

        /// <summary>A toggle: pressed in (and its overlay off) while selected.</summary>
        private static SelectionSelectable Toggle(string name, GameObject row, string uiID)
        {
            GameObject go = SceneTools.UI(name, row.transform, typeof(SelectionSelectable), typeof(ToggleButton));
            TitleScreenPart.Label(go.transform, uiID);
            SelectionSelectable selectable = go.GetComponent<SelectionSelectable>();
            // Both toggles of a row point at that row's SelectionController, so the On and Off of
            // one option are selected against each other and not against the other rows.
            SceneTools.Set(selectable, "selectionController", row.GetComponent<SelectionController>());
            ToggleButton toggle = go.GetComponent<ToggleButton>();
            SceneTools.Set(toggle, "selectable", selectable);
            SceneTools.Set(toggle, "standardButtonRectTransform", go.GetComponent<RectTransform>());
            SceneTools.Set(toggle, "overlayGO", SceneTools.UI("Overlay", go.transform));
            return selectable;
        }
    }
}
