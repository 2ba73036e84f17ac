namespace DomainModel.Core.Common
{
    /// <summary>
    /// A person's name as the session keeps it for the logged-in user.
    /// </summary>
    public class Name
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
    }
}
