namespace SharedPhidgetsConnector {
    #region metadata pair

    /// <summary>
    /// MetadataPair is a key-value pair
    /// where both the key and the value are strings
    /// </summary>
    public class MetadataPair {
        /// <summary>
        /// Both fields are public and start as null until they are set.
        /// </summary>
        public string key;
        public string val;
    }

    #endregion metadata pair

}
