using PixelEngine;

namespace AdventureLib
{
    /// <summary>
    /// A thing the player can carry.
    /// </summary>
    public class InventoryItem : PixEntity
    {
        public string Name { get; set; }
    }
}
