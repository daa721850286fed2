/*
 * Copies a blackboard int into a float by implicit conversion, so integers beyond 2^24 in
 * magnitude can lose precision.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class IntegerToFloat : ActionTask
{
    public BBParameter<int> IntegerInput;
    public BBParameter<float> FloatOutput;

    protected override string info { get { return "Convert integer: '" + IntegerInput.name + "' to float: '" + FloatOutput.name + "'"; } }

    protected override void OnExecute()
    {
        FloatOutput.value = IntegerInput.value;

        EndAction();
    }
}
