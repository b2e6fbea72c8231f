/*
 * A record holding one boolean, opt_out, under its lowercase name.
 */
namespace Model
{
    public class OptCoreCheckModel
    {
        public bool opt_out { get; set; }
    }
}
