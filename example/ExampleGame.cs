/*
 * Loads three sounds, then builds two game states. The room state holds a full-screen RoomView, a
 * right-aligned Website button and a chest entity holding a key. The options state holds a centred
 * menu that edits the host's MasterVolume and this game's ShowHints. The options state is pushed
 * after the room.
 */
using System.Collections.Generic;
using AdventureLib;
using PixelEngine;

namespace Example
{
    /// <summary>
    /// A room with a chest holding a key, under an options menu that MenuBack closes.
    /// </summary>
    public class ExampleGame : PixGameBase
    {
        public bool ShowHints { get; set; }
        public OpenableContainer Chest { get; private set; }

        public ExampleGame(int screenWidth, int screenHeight)
            : base(screenWidth, screenHeight)
        {
            // ShowWebsite, called from RoomView when Website is clicked, opens this address.
            WebsiteURL = "https://example.org/pixel-adventure";
        }

        public override void LoadContent()
        {
            base.LoadContent();
            LoadSound("Click", "Click");
            LoadSound("MenuMove", "MenuMove");
            LoadSound("MenuSelect", "MenuSelect");

            PixGameState room = new PixGameState();
            PushGameState(room);
            room.UserInterface.Add(new RoomView());
            TextTouchButton website = new TextTouchButton("Website", "Website");
            // Right aligns the button within the full-screen layout PixUI gives each root.
            website.HorizontalAlignment = EHorizontalAlignment.Right;
            room.UserInterface.Add(website);

            // Bounds are in game units: the chest covers x from 40 up to 64 and y from 100 up to
            // 116, which RoomView hit-tests for taps.
            Chest = new OpenableContainer { Name = "Chest", X = 40, Y = 100, Width = 24, Height = 16 };
            // Both sequences use the same single white pixel, so open and closed look alike.
            Chest.Animation.AddSequence("Closed", SingleWhitePixelImage);
            Chest.Animation.AddSequence("Open", SingleWhitePixelImage);
            Chest.Item = new InventoryItem { Name = "Key", Width = 8, Height = 4 };
            Chest.Item.Animation.AddSequence("Idle", SingleWhitePixelImage);
            // The key starts its Idle sequence here; neither chest sequence is played in this
            // method.
            Chest.Item.Animation.PlaySequence("Idle");
            AddObject(Chest);

            PixGameState options = new PixGameState();
            PushGameState(options);
            // The strings name the properties the items edit, MasterVolume on the host and
            // ShowHints here, so they must match those property names.
            OptionsMenu menu = new OptionsMenu(new List<OptionsMenuItem>
            {
                new PercentOptionsMenuItem("Volume", GameHost, "MasterVolume"),
                new BooleanOptionsMenuItem("Hints", this, "ShowHints", "Off", "On", false)
            });
            menu.HorizontalAlignment = EHorizontalAlignment.Center;
            menu.VerticalAlignment = EVerticalAlignment.Center;
            options.UserInterface.Add(menu);
        }
    }
}
