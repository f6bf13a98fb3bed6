/// <summary>
/// The kinds of mail MailFactory.GenerateMail builds.
/// </summary>
public enum MailType {
	Postcard,
	Parcel,
	ParcelWithGift
}
