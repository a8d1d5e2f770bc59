namespace CydeTia.Models
{
    // JSON reply of GET test: { userId, name }.
    public class UserNameResponse<TUserId, TName>
    {
        public UserNameResponse(TUserId userId, TName name)
        {
            this.userId = userId;
            this.name = name;
        }

        public TUserId userId { get; }
        public TName name { get; }
    }
}
