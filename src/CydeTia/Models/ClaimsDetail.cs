namespace CydeTia.Models
{
    // JSON reply of GET test for a caller whose token has a project claim: { userId, name, projectId }.
    public class ClaimsDetail<TUserId, TName, TProjectId>
    {
        public ClaimsDetail(TUserId userId, TName name, TProjectId projectId)
        {
            this.userId = userId;
            this.name = name;
            this.projectId = projectId;
        }

        public TUserId userId { get; }
        public TName name { get; }
        public TProjectId projectId { get; }
    }
}
