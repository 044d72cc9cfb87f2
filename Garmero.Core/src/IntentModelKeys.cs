namespace Garmero.Core
{
    /// <summary>
    /// Keys under which screens pass models and ids to each other.
    /// </summary>
    public static class IntentModelKeys
    {
        public const string PARAM_MODEL = "PARAM_MODEL";
        public const string PARAM_ID = "PARAM_ID";
        public const string CUSTOMER_INVOICE_MODEL = "CUSTOMER_INVOICE_MODEL";
        public const string SUBSCRIPTION_MODEL = "SUBSCRIPTION_MODEL";
        public const string CREATE_INVOICE_MODEL = "CREATE_INVOICE_MODEL";
        public const string CUSTOMER_FISCAL_CONFIG_MODEL = "CUSTOMER_FISCAL_CONFIG_MODEL";
    }
}
