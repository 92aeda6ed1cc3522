/*
 * Stores a ConcatenedAction together with the string arguments and completion callback it will
 * receive, so the call can be kept and run later through Execute.
 */
using UnityEngine;

public class AEvent
{
    public ConcatenedAction inputMethod;
    public string[] eventData;
    public System.Action outputMethod;

    //ConstructorONE
    public AEvent(ConcatenedAction inputMethod, string[] eventData = null, System.Action outputMethod = null)
    {
        this.inputMethod = inputMethod;

        if(eventData != null)
        {
            this.eventData = eventData;
        }
        if(outputMethod != null)
        {
            this.outputMethod = outputMethod;
        }
    }

    public void Execute()
    {
        // An argument left out of the constructor stays null, so inputMethod receives null for it.
        inputMethod(eventData, outputMethod);
    }
}
