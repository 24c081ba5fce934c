/*
 * Container that toggles between open and closed when interacted with, switching its animation
 * sequence and showing or removing its held item. The Open flag and Item come from the base class
 * and drive the action label, the put-in text and the toggle direction.
 */
using PixelEngine;

namespace AdventureLib
{
    public class OpenableContainer : ItemContainer
    {
        public string Name { get; set; }
        public string OpenAnimationSequence { get; set; }
        public string ClosedAnimationSequence { get; set; }

        public override string ActionString
        {
            get
            {
                // With Open true and Name "Chest" the label reads "Close Chest", otherwise "Open
                // Chest".
                return (Open ? "Close " : "Open ") + Name;
            }
        }

        public OpenableContainer() : base()
        {
            OpenAnimationSequence = "Open";
            ClosedAnimationSequence = "Closed";
        }


        public override string GetItemInteractText(InventoryItem item)
        {
            // A closed container offers no put-in text.
            if (!Open) return null;

            return "Put " + item.Name + " in " + Name;
        }

        public override void AddedToGame()
        {
            base.AddedToGame();
            // The visual starts with the closed sequence once the container enters the game.
            Animation.PlaySequence(ClosedAnimationSequence);
        }

        public override void Interact(PixEntity entity)
        {
 	        base.Interact(entity);

            if (Open)
            {
                CloseContainer();
            }
            else
            {
                OpenContainer();
            }

            PixGame.Instance.PlaySound("Click");
        }

        public virtual void OpenContainer()
        {
            Animation.PlaySequence(OpenAnimationSequence);

            // PlaceItem runs only when an item is held; an empty container just animates.
            if (Item != null)
            {
                PlaceItem();
            }

            Open = true;
        }

        public virtual void CloseContainer()
        {
            Animation.PlaySequence(ClosedAnimationSequence);

            // The object is removed from the game, but Item is not cleared here, so a later
            // OpenContainer places it again.
            if (Item != null)
            {
                ((PixGameBase)PixGame.Instance).RemoveObject(Item);
            }

            Open = false;
        }
    }
}
