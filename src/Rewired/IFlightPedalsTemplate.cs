namespace Rewired
{
    /// <summary>
    /// Interface for a Flight Pedals Controller Template controller.
    /// </summary>
    public interface IFlightPedalsTemplate : IControllerTemplate
    {

        /// <summary>
        /// The Pedal on the left
        /// </summary>
        IControllerTemplateAxis leftPedal {
            // Each axis is get-only, so the pedals and the slider cannot be reassigned through
            // this interface.
            get;
        }

        /// <summary>
        /// The Pedal on the Right
        /// </summary>
        IControllerTemplateAxis rightPedal {
            get;
        }

        /// <summary>
        /// The Slider that can be moved in and out
        /// </summary>
        IControllerTemplateAxis slide {
            get;
        }
    }
}
