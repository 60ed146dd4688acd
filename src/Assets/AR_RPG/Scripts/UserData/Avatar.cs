/*
 * Holds a fixed set of avatar slots, each with a URL, a glow URL and the Image targets that
 * display them, and tracks the chosen URL in curUrl. SetImagesWithServer fills slot URLs from
 * tag-matched dictionary entries and downloads each slot's sprites. Select changes the choice, and
 * an image picked through ImagePicker is uploaded so that the URL the server returns becomes the
 * choice. EndEdit passes curUrl to UrlReady.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.AR_RPG.Scripts.Map3d;
using Assets.AR_RPG.Scripts.UpdateObjectsFromApiScripts;
using Assets.AR_RPG.Scripts.Utils;
using Assets.NetworkApi.Scripts.Api.Commands.User;
using Assets.AR_RPG.Scripts.Localization;
using System;
using Assets.AR_RPG.Scripts.Network;
using Api = Assets.NetworkApi.Scripts.Api;

namespace Assets.AR_RPG.Scripts.UserData
{
	public class Avatar : MonoBehaviour
	{
		[System.Serializable]
		public class AvatarInfo : ImageDictionaryParser.SomeUrls
		{
			public Image image;
			public Image glow;
		}
		
		public WaitIndicator waitIndicator;
		public Button btnEndEdit;
		public ImagePicker imgPicker;
		[HideInInspector]	public string curUrl;
		public AvatarInfo[] image = new AvatarInfo[3];
		public Action<string> UrlReady;

		private int curId;

		private void Awake()
		{
			curUrl = image[curId].url;
			imgPicker.imgSelected = ImageSelected;
		}

		public void SetImagesWithServer(string[] tags)
		{
			// Search results beyond the slot count are ignored, and slots without a result keep
			// their previous URLs but are still reloaded below.
			ImageDictionaryParser.SomeUrls[] imageUrls = ImageDictionaryParser.SearchImageUrlWithTags(tags);
			for (int i = 0; i < imageUrls.Length; i++)
			{
				if (i < image.Length)
				{
					image[i].url = imageUrls[i].url;
					image[i].url_shine = imageUrls[i].url_shine;
				}
			}
			
			for (int i = 0; i < image.Length; i++)
			{
				if (i < image.Length)
				{
					SetImage(i);
				}
			}
			curUrl = image[curId].url;
		}

		public void SetImage(int id)
		{
			// Downloads finish asynchronously, a failed download leaves the current sprite in
			// place, and the glow image loads only when its Image is assigned.
			ImageDowloader.LoadImage("https://files.game.example/" + image[id].url, (sprite, isOk) =>
			{
				if(isOk)
				image[id].image.sprite = sprite;
			});

			if (image[id].glow != null)
			{
				ImageDowloader.LoadImage("https://files.game.example/" + image[id].url_shine, (sprite, isOk) =>
				{
					if (isOk)
						image[id].glow.sprite = sprite;
				});
				
			}
		}

		public void Select(int idUrl)
		{
			curId = idUrl;
			curUrl = image[idUrl].url;
		}

		public void EndEdit()
		{
			UrlReady.Invoke(curUrl);
			
		}
		
		private void ImageSelected(string image)
		{
			UploadAvatar(image);
		}

		public void UploadAvatar(string byteImage)
		{
			waitIndicator.Show();
			Api.Commands.User.UploadImage.Params parameters = new Api.Commands.User.UploadImage.Params
			{
				bytes = byteImage
			};

			Api.Commands.User.UploadImage command = new Api.Commands.User.UploadImage(parameters);
			NetworkController.SendBackToReply<Api.Commands.User.UploadImage.Reply>(command, reply =>
			{
				waitIndicator.Hide();
				Debug.Log("Image Url: " + reply.imageUrl);
				// The uploaded URL replaces the selected slot's URL as the choice; when there is
				// no end-edit button, it is passed on at once through EndEdit.
				curUrl = reply.imageUrl;
				if (btnEndEdit == null)
					EndEdit();
			});
		}
	}
}
