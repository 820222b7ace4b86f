public enum RewardType
{
	VideoAd,
	SharePhoto,
	ShareVideo,
	Rating,
	Free
}
