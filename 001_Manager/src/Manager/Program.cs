namespace Manager
{
    public class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
