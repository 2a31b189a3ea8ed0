namespace Vallador.DataModels
{
    /// <summary>
    /// OrderQty is the wish-list amount; QtyOnOrder is what is already ordered.
    /// </summary>
    public class CartItem
    {
        public string PartNumber { get; set; }
        public string Description { get; set; }
        public double QtyOnOrder { get; set; }
        public string RecommendedSpare { get; set; }
        public string UnitOfMeasure { get; set; }
        public string FO { get; set; }
        public double OrderQty { get; set; }
        public string XML { get; set; }



    }
}
