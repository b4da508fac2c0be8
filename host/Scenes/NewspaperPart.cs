/*
 * Builds the hidden newspaper screen under the UI canvas and wires the serialized fields of its
 * NewspaperScreen through SceneTools.Set. Those fields are the paper's RectTransform, its headline
 * Text, a lines controller and a picture controller. The lines controller is fed from a
 * NewspaperLine prefab that is built and registered only when none is registered yet, so later
 * builds reuse it. The Newspaper button calls ShowNewspaperScreen, and Close deactivates the
 * screen again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// The newspaper screen of scene "main" (inactive until shown): the spinning paper with the day's paperboy headline,
    /// its fake text lines (the NewspaperLine prefab) and a picture. The Newspaper button's OnClick shows it; its Close
    /// button's OnClick deactivates it again.
    /// </summary>
    public static class NewspaperPart
    {
        public static void Build(MainScene.Parts parts)
        {
            GameObject screen = SceneTools.UI("NewspaperScreen", parts.UICanvas.transform, typeof(NewspaperScreen));
            // The screen starts inactive, so nothing shows until the Newspaper button's handler
            // runs.
            screen.SetActive(false);
            NewspaperScreen newspaper = screen.GetComponent<NewspaperScreen>();
            GameObject paper = SceneTools.UI("Newspaper", screen.transform, typeof(Image));
            SceneTools.Set(newspaper, "newspaperRectTransform", paper.GetComponent<RectTransform>());
            SceneTools.Set(newspaper, "headline", SceneTools.UI("Headline", paper.transform, typeof(Text)).GetComponent<Text>());

            // The prefab is built with no parent, so it stays out of the screen's hierarchy and
            // serves as a template.
            if (EngineHost.GetPrefab("NewspaperLine") == null)
            {
                GameObject line = SceneTools.UI("NewspaperLine", null, typeof(Image), typeof(NewspaperLine));
                SceneTools.Set(line.GetComponent<NewspaperLine>(), "image", line.GetComponent<Image>());
                SceneTools.Set(line.GetComponent<NewspaperLine>(), "imageRectTransform", line.GetComponent<RectTransform>());
                // The line's grey runs between these bounds, 0.2 to 0.4 on each channel.
                SceneTools.Set(line.GetComponent<NewspaperLine>(), "minColor", new Color(0.2f, 0.2f, 0.2f));
                SceneTools.Set(line.GetComponent<NewspaperLine>(), "maxColor", new Color(0.4f, 0.4f, 0.4f));
                EngineHost.RegisterPrefab("NewspaperLine", line);
            }
            GameObject lines = SceneTools.UI("Lines", paper.transform, typeof(NewspaperLinesController));
            // The prefab is looked up again after the check, so a first build and a repeat build
            // both get the registered instance.
            SceneTools.Set(lines.GetComponent<NewspaperLinesController>(), "newspaperLinePrefab", EngineHost.GetPrefab("NewspaperLine"));
            SceneTools.Set(newspaper, "newspaperLinesController", lines.GetComponent<NewspaperLinesController>());

            // A one-column picture: the blank sprites have no native size, so the width stays the scene's.
            GameObject pic = SceneTools.UI("Pic", paper.transform, typeof(Image), typeof(NewspicController));
            pic.GetComponent<Image>().enabled = false;
            pic.GetComponent<RectTransform>().sizeDelta = new Vector2(57f, 40f);
            NewspicController newspic = pic.GetComponent<NewspicController>();
            SceneTools.Set(newspic, "sprites", new List<Sprite> { new Sprite(), new Sprite(), new Sprite() });
            SceneTools.Set(newspic, "image", pic.GetComponent<Image>());
            SceneTools.Set(newspic, "imageRectTransform", pic.GetComponent<RectTransform>());
            SceneTools.Set(newspaper, "newspicController", newspic);

            MainScene.Button("CloseButton", screen.transform, "close").onClick.AddListener(() => screen.SetActive(false));
            // The button sits on the UI canvas rather than inside the screen, so it stays
            // clickable while the screen is inactive.
            MainScene.Button("NewspaperButton", parts.UICanvas.transform, "newspaper").onClick.AddListener(newspaper.ShowNewspaperScreen);
        }
    }
}
