namespace Resources
{
    // Validation texts (App_GlobalResources/ValidationMessages.resx in the original site).
    public static class ValidationMessages
    {
        // Reply of GET /Admin/RequireLogin, where the admin pages send a caller that is not signed in
        public const string AccessRequired = "Access is required. Please log in.";
    }
}
