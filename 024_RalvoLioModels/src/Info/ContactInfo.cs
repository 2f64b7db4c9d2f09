namespace RalvoLio.Models.Info;

/// <summary>
/// The user's contact details as the portal keeps them.
/// </summary>
public class ContactInfo
{
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string Email { get; set; }
    public string Phone { get; set; }
}
