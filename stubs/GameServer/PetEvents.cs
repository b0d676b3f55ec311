// The stand-in game server's part for pets: drawing, eggs and the pet window are the client's own
// work, saved through the petData/petDrawing/petEgg/... save events; the server only lists the pet
// ten-draw discount activity, whose discount the draw page reads.
namespace GameServer
{
    public partial class GameEvents
    {
        /// <summary>
        /// The pet ten-draw discount (btn_petTence) is listed as an activity that has ended: the
        /// client reads its discount whether or not it runs, and draws pay full price.
        /// </summary>
        void RegisterPets()
        {
            if (!state.Activities.Contains("btn_petTence"))
            {
                const string petTence = "{\"BeginDate\":\"2000-01-01 05:00:00\",\"EndDate\":\"2000-01-07 05:00:00\"," +
                    "\"ActivityName\":\"宠物折扣\",\"ActivityVersion\":0,\"ButtonName\":\"btn_petTence\",\"DiscountValue\":0.8}";
                state.Activities = state.Activities.Trim() == "[]" ? "[" + petTence + "]" : "[" + petTence + "," + state.Activities.Trim().Substring(1);
            }
        }
    }
}
