namespace Model
{
    /// <summary>
    /// One row of a deal list: the deal and the texts that the row shows.
    /// </summary>
    public class DealModel
    {
        public DealModel(DealDto dealDto)
        {
            DealDto = dealDto;
        }

        public DealDto DealDto { get; }

        public int Id => DealDto.id;

        public string Title => DealDto.name;

        public string FinalPrice => DealDto.final_price;

        public string ListPrice => DealDto.list_price;

        public string PostDate => DealDto.post_date.ToString("MMM d, yyyy");
    }
}
