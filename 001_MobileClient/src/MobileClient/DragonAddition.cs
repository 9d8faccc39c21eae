/*
 * Plain record for one level, with a score bonus and a money bonus for each of five numbered
 * slots. It has no behaviour of its own.
 */
namespace MobileClient
{
    public class DragonAddition
    {
        public byte Level;
        public int ScoreAdd_1;
        public int MoneyAdd_1;
        public int ScoreAdd_2;
        public int MoneyAdd_2;
        public int ScoreAdd_3;
        public int MoneyAdd_3;
        public int ScoreAdd_4;
        public int MoneyAdd_4;
        public int ScoreAdd_5;
        public int MoneyAdd_5;
    }
} // --- end of namespace MobileClient."
