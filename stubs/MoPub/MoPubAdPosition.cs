// Stands in for MoPub's MoPubAdPosition: where a banner is placed on screen.
public enum MoPubAdPosition
{
	TopCenter
}
