/*
 * Splits a joined opening back into its sub-openings. For one item, Unjoin loads the family and
 * type pairs its sub-elements need, then deletes the joined insert and regenerates the document
 * inside a sub-transaction. It then places each sub-element through the openings builder, with a
 * cutter or without one. The list overload first wraps the builder with the builder rules, so only
 * that overload applies them. Init returns an interface chain that makes callers set the master
 * parser, openings builder, symbols controller and insertion rule, in that order, before they
 * reach the unjoiner itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenteTia.BimCore.Models.BimElement;
using FenteTia.CollectionExtensions;
using FenteTia.Common.Infrastructure;
using FenteTia.CommonControls.UI.Progress;
using FenteTia.CutOpening.BL.Controllers;
using FenteTia.CutOpening.BL.HelperClasses.InterfaceWrappers;
using FenteTia.CutOpening.BL.Infrastructure.Analyzers.InsertionDataProviders.Rules;
using FenteTia.CutOpening.BL.Infrastructure.OpeningSymbols;
using FenteTia.CutOpening.BL.Infrastructure.Processing;
using FenteTia.CutOpening.Domain.DataStructures.BimElements;
using FenteTia.ElementExtentions;
using FenteTia.ElementUtils;
using FenteTia.LoggingUtility;

namespace FenteTia.CutOpening.BL.Infrastructure
{
	/// <summary>
	/// Each interface in this chain exposes one Set call and returns the next interface, so
	/// skipping or reordering a setter does not compile.
	/// </summary>
	public class OpeningsUnjoiner : ISetMasterElementParsingController<ISetOpeningBuilder<
		                                ISetSymbolsController<ISetInsertionParsingRule<OpeningsUnjoiner>>>>,
	                                IRequiredFieldSetter<MasterElementParsingController,
		                                ISetOpeningBuilder<
			                                ISetSymbolsController<ISetInsertionParsingRule<OpeningsUnjoiner>>>>,
	                                ISetOpeningBuilder<ISetSymbolsController<ISetInsertionParsingRule<OpeningsUnjoiner>>>,
	                                IRequiredFieldSetter<OpeningsBuilder,
		                                ISetSymbolsController<ISetInsertionParsingRule<OpeningsUnjoiner>>>,
	                                ISetSymbolsController<ISetInsertionParsingRule<OpeningsUnjoiner>>,
	                                IRequiredFieldSetter<OpeningSymbolsLibraryController,
		                                ISetInsertionParsingRule<OpeningsUnjoiner>>,
	                                ISetInsertionParsingRule<OpeningsUnjoiner>,
	                                IRequiredFieldSetter<IInsertionDataParsingRule, OpeningsUnjoiner>
	{
		readonly DocumentContainer                 _docH;
		MasterElementParsingController             _masterParser;
		OpeningSymbolsLibraryController            _openingSymbolController;
		IInsertionDataParsingRule                  _insertionDataParsingRule;
		List<IInterferenceResult>                  _additionalItems;
		OpeningsBuilder _openingsBuilder;

		public IProgressReportService ProgressReportService { get; set; } = EmptyProgressReporter.Empty;

		/// <summary>
		/// Defaults to a no-op so the list Unjoin can wrap the builder even when UsingBuilderRules
		/// is never called.
		/// </summary>
		IInterferenceItemProcessing _builderRules = DoNothing.Empty;

		/// <summary>
		/// Private so instances come only from Init and go through the setter chain.
		/// </summary>
		OpeningsUnjoiner( DocumentContainer docH )
		{
			_docH = docH;
		}

		public static ISetMasterElementParsingController<ISetOpeningBuilder<ISetSymbolsController<ISetInsertionParsingRule<OpeningsUnjoiner>>>> Init( DocumentContainer docH )
		{
			return new OpeningsUnjoiner( docH );
		}

		public ISetOpeningBuilder<ISetSymbolsController<ISetInsertionParsingRule<OpeningsUnjoiner>>> Set( MasterElementParsingController masterParser )
		{
			_masterParser = masterParser;
			return this;
		}

		public ISetSymbolsController<ISetInsertionParsingRule<OpeningsUnjoiner>> Set( OpeningsBuilder openingsBuilder )
		{
			_openingsBuilder = openingsBuilder;
			return this;
		}

		public ISetInsertionParsingRule<OpeningsUnjoiner> Set( OpeningSymbolsLibraryController openingSymbolController )
		{
			_openingSymbolController = openingSymbolController;
			return this;
		}

		public OpeningsUnjoiner Set( IInsertionDataParsingRule insertionDataParsingRule )
		{
			_insertionDataParsingRule = insertionDataParsingRule;
			return this;
		}

		/// <summary>
		/// Optional and callable once the chain is complete; the rules take effect at the next list
		/// Unjoin, not at the single-item overload.
		/// </summary>
		public OpeningsUnjoiner UsingBuilderRules( IInterferenceItemProcessing processing )
		{
			_builderRules = processing;
			return this;
		}

		public void SetAdditionalItems( List<IInterferenceResult> items )
		{
			_additionalItems = items;
		}

		public List<IInterferenceResult> Unjoin( List<IInterferenceResult> items )
		{
			// The wrapped builder replaces the field, so later single-item calls also use it.
			_openingsBuilder = _openingsBuilder.Using( _builderRules );

			List<IInterferenceResult> unjoined = new List<IInterferenceResult>();
			try
			{
				foreach( var e in items )
				{
					// Items without sub-elements are skipped and not returned, so the result holds
					// only created sub-openings: three items, one with two sub-elements, give a
					// list of two.
					if( !e.SubElements.IsEmpty() )
					{
						unjoined.AddRange( Unjoin( e ) );
					}
				}
			}
			catch( Exception exception )
			{
				Logger.WriteLine( MethodBase.GetCurrentMethod(), exception );
			}
			return unjoined;
		}

		public List<IInterferenceResult> Unjoin( IInterferenceResult item )
		{
			List<IInterferenceResult> createdOpenings = new List<IInterferenceResult>();
			var subTransactionStarted = false;
			try
			{
				if( item.SubElements.IsEmpty() )
				{
					return createdOpenings;
				}

				// Distinct requests each family and type pair once; four sub-elements sharing two
				// types give two pairs. Loading happens before the sub-transaction, so a rollback
				// below does not undo it.
				_openingSymbolController.LoadCompleteFamilies( item.SubElements.Select( sub => ( sub.Insert.GetFamilyName(), sub.Insert.GetTypeName() ) ).Distinct() );

				// The returned flag records whether this call started the sub-transaction, and
				// only then does this method commit or roll it back.
				subTransactionStarted = _docH.StartSubTransaction( null );
				DocumentUtils.DeleteElement( item.Insert.E );
				_docH.RegenerateDocument();

				foreach( var openingDefinition in item.SubElements )
				{
					// A missing cutter or a cutter with no element both take the cutter-less path.
					if( openingDefinition.Cutter?.E != null )
					{
						_openingsBuilder.InsertOpening( openingDefinition );
					}
					else
					{
						_openingsBuilder.InsertOpeningWithoutCutter( openingDefinition );
					}
					// The sub-element definition itself is returned, not a new object.
					createdOpenings.Add( openingDefinition );
				}

				if( subTransactionStarted )
				{
					_docH.CommitSubTransaction( false, false );
				}
			}
			catch( Exception e )
			{
				// An exception thrown after the delete rolls back the delete and the sub-openings
				// inserted so far, when this method started the sub-transaction.
				Logger.WriteLine("Unjoin Opening", e);
				if( subTransactionStarted )
				{
					_docH.RollBackSubTransaction( true );
				}
				// On failure the caller gets an empty list, even if some sub-openings were placed
				// before the exception.
				createdOpenings.Clear();
			}

			return createdOpenings;
		}
	}
}
