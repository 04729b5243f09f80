/*
 * Builds grouped ribbon items over a Menu bound to the given MenuBuilder: a split button of the
 * three insert commands and two variants of the settings stack. Both stacks hold the same delete
 * pulldown. The Pro variant adds the openings configuration button and a pulldown with the
 * config-files location and help. The free variant has only a help button after the delete
 * pulldown.
 */
using System.Collections.Generic;

using FenteTia.Common.Command;
using FenteTia.Revit.MenuBuilder.Ribbon;
using FenteTia.CutOpening.Commands;
using FenteTia.CutOpening.Properties;

using FenteTia.CutOpening.Mui;

using FenteTia.CommonControls;



namespace FenteTia.CutOpening.Menu
{
    class CreateRibbon
    {
        private readonly FenteTia.Revit.MenuBuilder.Ribbon.Menu menu;
		
		public CreateRibbon(MenuBuilder menuBuilder)
		{
			this.menu = new FenteTia.Revit.MenuBuilder.Ribbon.Menu(menuBuilder);
		}

        /// <summary>
        /// The three insert commands, separated by separators, go into one split button titled
        /// "Insert Modify". The button is set to stay synchronized with its current item.
        /// </summary>
        public IMenuItem CreateInsertDetailsSplitButton()
		{
			var standardIconItems = new List<IMenuItem>
			{
				this.menu.CreatePushItem<cOpenings>("cOpenings", null),
				this.menu.CreateSeparator(),
				this.menu.CreatePushItem<cStructuralOpenings>("cStructuralOpenings", null),
				this.menu.CreateSeparator(),
				this.menu.CreatePushItem<cFireDampers>("cFireDampers", null)
			};

            return this.menu.CreateSplitMenuItem(new SplitMenuItem
            {
                Name = "pullDownButtonInsertModify",
                Title = "Insert Modify",
                IsSynchronizedWithCurrentItem = true,
                Items = standardIconItems
            });
		}

        public IMenuItem CreateSettingsAndConfigurationsStackMenuItem()
		{
            // The delete pulldown shows its three children with small images. The settings
            // pulldown puts a separator between the config-files location and help.
            return this.menu.CreateStackMenuItem(new StackMenuItem { Name = "settingsStack", Items = new List<IMenuItem>()
			{
				new PulldownMenuItem{Name="deletePullDown", Items = new List<IMenuItem>
				{
					this.menu.CreatePushItem<cDeleteInViewOpenings>(),
                    this.menu.CreatePushItem<cDeleteSelectedOpenings>(),
                    this.menu.CreatePushItem<cDeleteAllOpenings>()
				}, UseSmallImagesForChildItems=true},

				this.menu.CreatePushItem<cOpeningsConfiguration>(),

                new PulldownMenuItem{Name="settingsPullDown", Items = new List<IMenuItem>
				{
					this.menu.CreatePushItem<cConfigsFilesLocation>(),
                    this.menu.CreateSeparator(),
                    this.menu.CreatePushItem<cEHelp>()
				}, UseSmallImagesForChildItems=true},

			} });

        }

        public IMenuItem CreateSettingsAndConfigurationsStackMenuItemForFree()
		{
            // Same delete pulldown as the Pro stack, but help is a direct stack button rather than
            // an item in a settings pulldown.
            return this.menu.CreateStackMenuItem(new StackMenuItem { Name = "settingsStack", Items = new List<IMenuItem>()
			{
				new PulldownMenuItem{Name="deletePullDown", Items = new List<IMenuItem>
				{
					this.menu.CreatePushItem<cDeleteInViewOpenings>(),
                    this.menu.CreatePushItem<cDeleteSelectedOpenings>(),
                    this.menu.CreatePushItem<cDeleteAllOpenings>()
				}, UseSmallImagesForChildItems=true},

                this.menu.CreatePushItem<cEHelp>(),
			} });

        }	
    }
}
