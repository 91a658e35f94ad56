/*
 * FindBy selects the emitted side, the received side or both, numbered 0, 1 and 2.
 */
namespace SATProcessCore.EntityObjects.Enums
{
    public class Search
    {
        public enum FindBy
        {
            Emited,
            Received,
            Both
        }
    }
}
