/*
 * Builds, in code, the list cell for one fax receipt e-mail address with its row actions, and
 * resolves the resources the cell needs. CreateFaxEmailCell puts an entry in a star column and two
 * overlapping action grids in an auto column. It uses CreateActionImage for each icon and
 * GetStaticResource for styles, fonts and converters. Bindings without a source read the row item,
 * while the four tap commands are looked up through listEmails, so that list must already be
 * assigned when a cell is built.
 */
using System.Diagnostics.CodeAnalysis;
using Acr.UserDialogs;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.CustomControls;

using CalbeVio.Models;

namespace CalbeVio.Views.Configuration
{
	/// <summary>
	/// User Fax Receipt Page
	/// </summary>
	public partial class FaxReceiptPage : KeyBoardOverlapPage
	{
		#region -- Private methods --

		/// <summary>
		/// Builds the list cell of one fax receipt e-mail address.
		/// </summary>
		private ExtendedViewCell CreateFaxEmailCell ()
		{
			var cell = new ExtendedViewCell ();
			cell.SetValue (ExtendedViewCell.IsSelectionEnabledProperty, false);

			var rootGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			rootGrid.SetDynamicResource (View.MarginProperty, "Thickness0002Width");
			// Column 0 takes the remaining width for the address; column 1 sizes to whichever
			// action pair is visible.
			rootGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			rootGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			// Address entry
			var entryGrid = new Grid
			{
				RowSpacing = 0,
				ColumnSpacing = 0
			};
			Grid.SetColumn (entryGrid, 0);
			entryGrid.SetDynamicResource (VisualElement.HeightRequestProperty, "PercentageWithScreenWidth11");

			// The entry starts at 0.6 opacity and is read-only while EditEntry is false, through
			// the inverse converter; the two-way text binding writes typed changes back into the
			// item's Email.
			var emailEntry = new RoundedEntry
			{
				StyleId = "emailEntry",
				Opacity = 0.6,
				Keyboard = Keyboard.Email,
				FontFamily = (string)GetStaticResource ("RegularFont")
			};
			emailEntry.SetValue (RoundedEntry.IsActionEntryProperty, true);
			emailEntry.SetBinding (Entry.TextProperty, new Binding ("Email", BindingMode.TwoWay));
			emailEntry.SetDynamicResource (Entry.FontSizeProperty, "MediumFontSize");
			emailEntry.SetBinding (InputView.IsReadOnlyProperty, new Binding ("EditEntry", converter: (IValueConverter)GetStaticResource ("InverseBoolConverter")));

			// Raises opacity to 1 while the row's EditEntry matches the trigger value, so the row
			// being edited stands out from the dimmed read-only rows.
			var editEntryTrigger = new DataTrigger (typeof (Entry))
			{
				Binding = new Binding ("EditEntry"),
				Value = "True"
			};
			editEntryTrigger.Setters.Add (new Setter { Property = VisualElement.OpacityProperty, Value = 1d });
			emailEntry.Triggers.Add (editEntryTrigger);

			entryGrid.Children.Add (emailEntry);
			rootGrid.Children.Add (entryGrid);

			// Edit and delete actions
			var viewActionsGrid = new Grid
			{
				ColumnSpacing = 0,
				BackgroundColor = Color.Transparent
			};
			Grid.SetColumn (viewActionsGrid, 1);
			viewActionsGrid.SetBinding (VisualElement.IsVisibleProperty, new Binding ("EditEntry", BindingMode.TwoWay, (IValueConverter)GetStaticResource ("InverseBoolConverter")));
			viewActionsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			viewActionsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			// Dims the edit and delete icons to 0.6 when EnableEditOption equals the trigger
			// value; only opacity changes, and the taps keep their commands.
			var editOptionTrigger = new DataTrigger (typeof (Grid))
			{
				Binding = new Binding ("EnableEditOption"),
				Value = "False"
			};
			editOptionTrigger.Setters.Add (new Setter { Property = VisualElement.OpacityProperty, Value = 0.6 });
			viewActionsGrid.Triggers.Add (editOptionTrigger);

			var editImage = CreateActionImage ("resource://CalbeVio.Resource.ic_dragdropedit.svg", 0, false);
			var editTap = new TapGestureRecognizer ();
			// The command path starts at listEmails, so it resolves on the list's binding context
			// rather than the row item; edit, save and cancel pass the entry control itself as the
			// parameter.
			editTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.CmdFaxEditTapped", source: listEmails));
			editTap.CommandParameter = emailEntry;
			editImage.GestureRecognizers.Add (editTap);
			viewActionsGrid.Children.Add (editImage);

			var deleteImage = CreateActionImage ("resource://CalbeVio.Resource.ic_dragdropdelete.svg", 1, true);
			var deleteTap = new TapGestureRecognizer ();
			deleteTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.CmdFaxDeleteTapped", source: listEmails));
			// Delete passes the row item instead, through the "." binding to the cell's binding
			// context.
			deleteTap.SetBinding (TapGestureRecognizer.CommandParameterProperty, new Binding ("."));
			deleteImage.GestureRecognizers.Add (deleteTap);
			viewActionsGrid.Children.Add (deleteImage);

			rootGrid.Children.Add (viewActionsGrid);

			// Save and cancel actions
			var editActionsGrid = new Grid
			{
				ColumnSpacing = 0,
				BackgroundColor = Color.Transparent
			};
			Grid.SetColumn (editActionsGrid, 1);
			editActionsGrid.SetBinding (VisualElement.IsVisibleProperty, new Binding ("EditEntry", BindingMode.TwoWay));
			editActionsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			editActionsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

			var saveImage = CreateActionImage ("resource://CalbeVio.Resource.ic_emailsaveicon.svg", 0, false);
			var saveTap = new TapGestureRecognizer ();
			saveTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.CmdFaxSaveTapped", source: listEmails));
			saveTap.CommandParameter = emailEntry;
			saveImage.GestureRecognizers.Add (saveTap);
			editActionsGrid.Children.Add (saveImage);

			var cancelImage = CreateActionImage ("resource://CalbeVio.Resource.ic_dragdropcancel.svg", 1, true);
			var cancelTap = new TapGestureRecognizer ();
			cancelTap.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("BindingContext.CmdFaxCancelTapped", source: listEmails));
			cancelTap.CommandParameter = emailEntry;
			cancelImage.GestureRecognizers.Add (cancelTap);
			editActionsGrid.Children.Add (cancelImage);

			rootGrid.Children.Add (editActionsGrid);

			// The grid is wrapped in a ContentView and becomes the cell's view.
			cell.View = new ContentView { Content = rootGrid };
			return cell;
		}

		/// <summary>
		/// Creates one of the action icons of an address row.
		/// </summary>
		private SvgCachedImage CreateActionImage (string source, int column, bool withMargin)
		{
			// Places the icon in column 0 or 1 of its two-column action grid; withMargin adds the
			// Thickness1000 dynamic margin, used for the second icon of each pair, and the
			// EmailActionButton style is applied after the source.
			var image = new SvgCachedImage ();
			Grid.SetColumn (image, column);
			if (withMargin)
			{
				image.SetDynamicResource (View.MarginProperty, "Thickness1000");
			}
			image.SetValue (SvgCachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter ().ConvertFromInvariantString (source));
			image.Style = (Style)GetStaticResource ("EmailActionButton");
			return image;
		}

		/// <summary>
		/// Looks a resource up in the page first, then in the application.
		/// </summary>
		private object GetStaticResource (string key)
		{
			// Checks the page dictionary first; the application fallback uses the indexer, so a
			// key absent from both throws instead of returning null, unlike FindStaticResource in
			// the layout code.
			if (Resources != null && Resources.TryGetValue (key, out var value))
			{
				return value;
			}
			return Application.Current.Resources[key];
		}

		#endregion
	}
}
