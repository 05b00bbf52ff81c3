namespace Galmevo.SPUground.Classes
{
    public partial class SPUGBlast
    {
    }
}
