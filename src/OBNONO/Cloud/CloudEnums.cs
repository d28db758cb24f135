/*
 * Status and mode values for cloud data: document access mode, and the progress of loading and
 * saving.
 */
namespace OBNONO.Cloud
{
	public enum DataStatus
	{
		Loading,
		Saving,
		Done
	}

	public enum DocumentMode
	{
		ReadWrite,
		ReadOnly,
		Offline
	}

	public enum LoadingStatus
	{
		DoLoad,
		Loading,
		StillLoading,
		Done
	}

	public enum SavingStatus
	{
		DoSave,
		Done
	}
}
