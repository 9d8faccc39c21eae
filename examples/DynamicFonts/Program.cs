// Example of DynamicFontDirector (002_part): plays the host's part and no more. It builds what a
// scene would hold (the director with a dynamic font, labels and a scroll list that register with it
// and ask for their text), runs frames, and prints what the director asked the font for and what it
// did to the labels. Every result printed is the director's own work.
using System;
using UnityEngine;

namespace DynamicFonts
{
    public static class Program
    {
        const float FrameTime = 1f / 30f;

        static Font sFont;
        static int sSeen;
        static int sFrame;

        public static void Main()
        {
            // The scene: the director's object with the dynamic font and its material.
            sFont = new Font("dynamic");
            ShareData.DynamicMaterialData = new Material((Shader)null);
            DynamicFontDirector director = new GameObject("FontDirector").AddComponent<DynamicFontDirector>();
            director.RenderFont = sFont;

            // Two labels and a scroll list of two rows, each with its own material and hidden.
            SpriteText title = Label("Title", null);
            SpriteText coins = Label("Coins", null);
            UIScrollList list = new GameObject("List").AddComponent<UIScrollList>();
            Label("Row1", list.transform);
            Label("Row2", list.transform);
            list.ForceUpdate();
            director.RegistSpriteText(title);
            director.RegistSpriteText(coins);
            director.RegistScrollList(list);

            // At start the host clears the fonts; then the labels ask for their text at two sizes and
            // styles ("Start" twice in the small group).
            FontRequestData small = new FontRequestData { Size = 16, FontStyle = FontStyle.Normal };
            FontRequestData bold = new FontRequestData { Size = 24, FontStyle = FontStyle.Bold };
            director.ClearAllFonts();
            director.RequestFont(small, "Start");
            director.RequestFont(small, "Score");
            director.RequestFont(small, "Start");
            director.RequestFont(bold, "Start");
            director.RequestFont(bold, "Go");
            Console.WriteLine("requests: 16 Normal \"Start\" \"Score\" \"Start\", 24 Bold \"Start\" \"Go\"; labels before the frames:");
            Labels(title, coins, list);
            Frames(2);
            Console.WriteLine("labels after the frames:");
            Labels(title, coins, list);

            // A string already asked for, with a new one, then the director's own pass.
            Console.WriteLine("requests: 16 Normal \"Start\" (again) \"Coins\"; the director's pass (ProcessAllRequestChars):");
            director.RequestFont(small, "Start");
            director.RequestFont(small, "Coins");
            director.ProcessAllRequestChars();
            Asked("pass");
            Frames(1);

            // ClearAllFonts empties the table and the font; the next frame asks again.
            Console.WriteLine("ClearAllFonts; requests: 16 Normal \"Start\":");
            director.ClearAllFonts();
            director.RequestFont(small, "Start");
            Frames(1);
        }

        static SpriteText Label(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent;
            MeshRenderer renderer = go.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material((Shader)null);
            renderer.enabled = false;
            return go.AddComponent<SpriteText>();
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Tick(FrameTime);
                Asked("frame " + ++sFrame);
            }
        }

        // The font's calls since the last print: the director sends one call per size and style group.
        static void Asked(string when)
        {
            if (sSeen == sFont.requests.Count)
                Console.WriteLine("  " + when + ": font asked for nothing");
            for (; sSeen < sFont.requests.Count; sSeen++)
                Console.WriteLine("  " + when + ": font asked for " + sFont.requests[sSeen]);
        }

        static void Labels(SpriteText title, SpriteText coins, UIScrollList list)
        {
            Console.WriteLine("  " + Show(title) + ", " + Show(coins));
            foreach (SpriteText item in list.mItems)
                Console.WriteLine("  list item " + Show(item));
        }

        static string Show(SpriteText label)
        {
            return label.name + ": " + (label.MaterialData == ShareData.DynamicMaterialData ? "shared dynamic material" : "own material")
                + ", " + (label.isVisible ? "shown" : "hidden");
        }
    }
}
