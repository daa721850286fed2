/*
 * Reads the current value of the chosen game stat from the GameStatManager singleton into a
 * blackboard int, and ends immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    public class GetGameStatValue : ActionTask
    {
        /// <summary>
        /// This is a plain field, so the stat is fixed in the inspector and is not read from the
        /// blackboard.
        /// </summary>
        public EGameStats GameStat;

        [BlackboardOnly]
        public BBParameter<int> SaveAs;

        protected override string info
        {
            get
            {
                return string.Format("Get {0} value", GameStat);
            }
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            SaveAs.value = GameStatManager.instance.GetCurrentValue(GameStat);

            EndAction();
        }
    }
}
