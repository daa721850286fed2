/*
 * Breaks its BreakableObject agent and ends in the same call.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Break Object")]
    public class BreakObject : ActionTask<BreakableObject>
    {
        public BreakObject()
        {
        }

        protected override void OnExecute()
        {
            agent.Break();
            EndAction();
        }
    }
}
