/*
 * Lists recipient kinds valued 1 to 3, so no member equals zero.
 */
namespace QuateLio
{
    public enum MailRecipientType
    {
        To = 1,
        CC = 2,
        BCC = 3
    }
}
