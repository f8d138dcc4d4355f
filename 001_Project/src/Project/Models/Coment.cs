namespace Project.Models
{
    public class Coment
    {
        public int Id { get; set; }
    }
}
