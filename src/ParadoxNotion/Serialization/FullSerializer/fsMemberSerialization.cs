namespace ParadoxNotion.Serialization.FullSerializer
{
    /// <summary>
    /// Additional options for the field and property serialization process.
    /// </summary>
    public enum fsMemberSerialization
    {
        /// <summary>
        /// The object instance's fields and properties with the [SerializeField] attribute are serialized.
        /// </summary>
        OptIn,

        /// <summary>
        /// All of the field and properties are serialized unless the [NonSerialized] attribute is specified.
        /// </summary>
        OptOut,

        /// <summary>
        /// Default serialization rules are used, meaning that the MonoBehaviour serialization rules will be used for Behaviour components.
        /// For other objects, the OptOut rule takes precedence, unless the type is annotated with [fsObject].
        /// </summary>
        Default
    }
}
