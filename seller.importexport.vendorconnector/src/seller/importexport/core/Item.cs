/*
 * Represents one stock line whose equality rests only on Id and the unit's MachineFacingID.
 * Quantity, cost, description and every other settable field play no part, so two lines of the
 * same item and unit compare equal and share a hash even when their numbers differ.
 */
using System;
using seller.importexport.core.interfaces;

namespace seller.importexport.core
{
    /// <summary>
    /// One line of stock: an order line, a receipt or invoice line, or a priced item. Identity is the Id
    /// together with the unit's machine-facing id.
    /// </summary>
    public class Item : IStockCostItem, IEquatable<Item>
    {
        public Item(string id, UnitMeasure unitOfMeasure = null)
        {
            Id = id;
            Unit = unitOfMeasure;
        }

        public string Id { get; }
        public UnitMeasure Unit { get; set; }
        public Reference Reference { get; set; }
        public string Description { get; set; }
        public int LineNumber { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public decimal Quantity { get; set; }
        public string Remarks { get; set; }
        public string SerialNumber { get; set; }
        public money UnitCost { get; set; }
        public money Freight { get; set; }
        public tax Tax { get; set; }

        public bool Equals(Item other)
        {
            if (other == null) { return false; }
            return string.Equals(Id, other.Id) && string.Equals(UnitId, other.UnitId);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Item);
        }

        public override int GetHashCode()
        {
            // Nulls hash as empty strings. Id "A" with no unit and Id "A" with unit id ""
            // therefore collide, yet Equals keeps them apart.
            return ((Id ?? "").GetHashCode() * 13) ^ (UnitId ?? "").GetHashCode();
        }

        private string UnitId
        {
            // This is null when no unit is set, so a unitless item equals only another unitless
            // item or one whose unit id is null.
            get { return Unit == null ? null : Unit.MachineFacingID; }
        }
    }
}
