/*
 * Plays short clips through one shared AudioSource: each Play method passes its own clip field to
 * PlayOneShot, which lets overlapping sounds play together without cutting each other off; nothing
 * here tracks what is playing.
 */
using Fillwords.Utils;
using UnityEngine;

namespace Fillwords.Controllers
{
	public class SoundController : Singleton<SoundController>
	{
		/// <summary>
		/// Must be set before any Play method is called, since each of them goes through it.
		/// </summary>
		public AudioSource audioSource;
		public AudioClip clickSound;
		public AudioClip startLevelSound;
		public AudioClip levelCompleteSound;
		public AudioClip shuffleSound;
		public AudioClip selectWordSuccessSound;
		public AudioClip selectWordFailedSound;
		public AudioClip selectWordAlreadyFoundSound;

		public void PlayClickSound()
		{
			audioSource.PlayOneShot(clickSound);
		}

		public void PlayStartLevelSound()
		{
			audioSource.PlayOneShot(startLevelSound);
		}

		public void PlayLevelCompleteSound()
		{
			audioSource.PlayOneShot(levelCompleteSound);
		}

		public void PlayShuffleSound()
		{
			audioSource.PlayOneShot(shuffleSound);
		}

		public void PlaySelectWordSuccessSound()
		{
			audioSource.PlayOneShot(selectWordSuccessSound);
		}

		public void PlaySelectWordFailedSound()
		{
			audioSource.PlayOneShot(selectWordFailedSound);
		}

		public void PlaySelectWordAlreadyFoundSound()
		{
			audioSource.PlayOneShot(selectWordAlreadyFoundSound);
		}
	}
}
