using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// Something that holds an inventory item and can show it in the game.
    /// </summary>
    public class ItemContainer : PixEntity
    {
        public bool Open { get; set; }
        public InventoryItem Item { get; set; }

        /// <summary>
        /// Puts the item into the game at the container's place and depth.
        /// </summary>
        public void PlaceItem()
        {
            Item.X = X;
            Item.Y = Y;
            Item.Depth = Depth;
            ((PixGameBase)PixGame.Instance).AddObject(Item);
        }

        /// <summary>
        /// What using an item on this container would do; null when it can't take one.
        /// </summary>
        public virtual string GetItemInteractText(InventoryItem item)
        {
            return null;
        }
    }
}
