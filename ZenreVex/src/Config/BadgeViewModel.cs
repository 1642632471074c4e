/*
 * Edits one badge. SetModel unpacks a Model.Badge into bindable properties and child view models,
 * and GetModel writes them back into the badge passed in and returns it. Background is fed by the
 * SelectedColorChanged event of BackgroundPicker. ChangeImageCommand copies a chosen image into
 * Directories.Images and points ImagePath and ImageFileName at the copy.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Common;
using Common.Helpers;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex.Config
{
	public class BadgeViewModel : Common.MultiEntityViewModel<Model.Badge>
	{
		/// <summary>
		/// By the time this subscription is attached, base(model) has already run SetModel. That is
		/// why SetModel assigns Background directly instead of relying on the picker event.
		/// </summary>
		public BadgeViewModel(Model.Badge model) : base(model)
		{
			// The picker is where Background is edited; GetModel stores Background.
			BackgroundPicker.SelectedColorChanged += color => Background = color;
		}

		#region Properties
		/// <summary>
		/// GetModel never stores this path. It stores ImageFileName, and SetModel rebuilds this
		/// path from that name.
		/// </summary>
		string imagePath;
		public string ImagePath
		{
			get { return imagePath; }
			set
			{
				imagePath = value;
				RaisePropertyChanged(() => ImagePath);
			}
		}

		string imageFileName;
		public string ImageFileName
		{
			get { return imageFileName; }
			set
			{
				imageFileName = value;
				RaisePropertyChanged(() => ImageFileName);
			}
		}

		StatisticalExpressionViewModel expression;
		public StatisticalExpressionViewModel Expression
		{
			get { return expression; }
			set
			{
				expression = value;
				RaisePropertyChanged(() => Expression);
			}
		}


		string text;

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				RaisePropertyChanged(() => Text);
			}
		}
		#endregion

		#region Commands

		private string background;
		public string Background
		{
			get { return background; }
			set
			{
				background = value;
				RaisePropertyChanged(() => Background);
			}
		}

		private ColorPickerViewModel backgroundPicker = new ColorPickerViewModel(null);
		public ColorPickerViewModel BackgroundPicker
		{
			get { return backgroundPicker; }
			set
			{
				backgroundPicker = value; 
				RaisePropertyChanged(() => BackgroundPicker);
			}
		}

		private FontOptionsViewModel fontOptions;
		public FontOptionsViewModel FontOptions
		{
			get { return fontOptions; }
			set
			{
				fontOptions = value;
				RaisePropertyChanged(() => FontOptions);
			}
		}

		private BorderOptionsViewModel border;
		public BorderOptionsViewModel Border
		{
			get { return border; }
			set
			{
				border = value;
				RaisePropertyChanged(() => Border);
			}
		}


		/// <summary>
		/// Each read of this property creates a new RelayCommand around ChangeIconExecute.
		/// </summary>
		public ICommand ChangeImageCommand => new RelayCommand(ChangeIconExecute);

		private ColorPickerViewModel borderBrushPicker;
		public ColorPickerViewModel BorderBrushPicker
		{
			get { return borderBrushPicker; }
			set
			{
				borderBrushPicker = value;
				RaisePropertyChanged(() => BorderBrushPicker);
			}
		}

	    public ICommand OpenExpressionHelperCommand => new RelayCommand(OpenExpressionHelperExecute);

	    public void OpenExpressionHelperExecute()
	    {
		    UrlHelper.OpenUrl(ConfigLanguage.I.Language == Languages.English
				? "http://help.example/Help/Index/ExpressionSyntax"
				: "http://help.example/Help/Index/ExpressionSyntax", LogSessions.Main);
	    }

		#endregion

		/// <summary>
		/// BackgroundPicker is made by its field initializer, which runs before the base
		/// constructor calls SetModel.
		/// </summary>
		public override void SetModel (Model.Badge model)
		{
			base.SetModel (model);
			// Example: with Directories.Images at C:\App\Config\Images and a model file name of
			// star.png, ImagePath becomes C:\App\Config\Images\star.png.
			ImagePath = Directories.Images + "\\" + model.ImageFileName;
			ImageFileName = model.ImageFileName;
			Expression = new StatisticalExpressionViewModel(model.StatisticalExpression, true) {ShouldBeBoolean = true};
			Text = model.Text;
			// In this class Expression, Border and FontOptions are only created in SetModel.
			// GetModel calls GetModel on all three, so it relies on SetModel having run first,
			// which the base constructor does.
			Border = new BorderOptionsViewModel(model.Border);
			FontOptions = new FontOptionsViewModel(model.FontOptions);
			BackgroundPicker.SelectedColor = model.Background;
			Background = model.Background;
		}

		public override Model.Badge GetModel(Model.Badge model)
		{
			base.GetModel(model);
			model.ImageFileName = ImageFileName;
			model.StatisticalExpression = Expression.GetModel();
			model.Text = Text;
			model.Border = Border.GetModel();
			model.Background = Background;
			model.FontOptions = FontOptions.GetModel();
			// IsText is derived, not edited. Text "Top 10" gives true, while null, empty or
			// whitespace-only text such as "  " gives false.
			model.IsText = !string.IsNullOrWhiteSpace(Text);
			return model;
		}

		private void ChangeIconExecute()
		{
			// open file chooser and check that a file is selected
			var chooser = Workflow.Get<IFileDialogs>();
			var dialog = chooser.ChooseFiles(false, FileDialogHelper.ImageFilter);
			if (dialog != null)
			{
				var file = dialog.FirstOrDefault();

				if (file != null) /*Can be null if cancel is pressed*/
				{
					string resultPath = FileHelper.GetFilePathInAnotherDir(file, Directories.Images);

					//create path in Config/Images and copy image there
					DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(resultPath));
					try
					{
						// The overwrite flag is true, so an image of the same name already in the
						// target folder is replaced. If the copy fails, the message is shown and
						// the method returns before ImagePath and ImageFileName change, so the
						// badge keeps its previous image.
						File.Copy(file, resultPath, true);
					}
					catch (Exception ex)
					{
						System.Windows.MessageBox.Show(ex.Message);
						return;
					}

					ImagePath = resultPath;
					ImageFileName = FileHelper.GetJustFileName(resultPath);
				} /* Nothing needed for cancel */
			}
		}

		private void SetIconExecute(string imageFileName)
		{
			Background = imageFileName;
		}
	}
}
