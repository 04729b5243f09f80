/*
 * Reduces a list of detected element change types to the one change that should drive further
 * handling. It tests the list against a fixed priority order and returns the first type present.
 * Each test runs only while no higher-ranked type has matched, so a later match never overwrites
 * an earlier one. A list that CollectionUtils reports as null or empty, or one holding none of the
 * ranked types, yields None. ChangePositionSize is special: it is also produced when a size change
 * and a position change occur together.
 */
using FenteTia.Common.ValueProviders.Interfaces;
using FenteTia.CutOpening.Structural.Enums;
using System.Collections.Generic;
using System.Linq;
using FenteTia.Utilities;

namespace FenteTia.CutOpening.Structural.MepOpenings.BuisnessLogic.ChangesDetection.Provider.MainChangeProviders
{
	/// <summary>
	/// Holds no state, so one instance can rank any number of lists.
	/// </summary>
	public class MainChangeByPriorityProvider : IValueProvider<List<ElementChangeType>, ElementChangeType>
	{

		/// <summary>
		/// Ranks, highest first: Delete, NotFoundStructuralHost, CuttingElementNotFound,
		/// ChangeHost, Unjoin, ChangedOpeningType, ChangeDepth, ChangePositionSize, ChangePosition,
		/// CuttingElementChangedDimensions, CuttingElementChangedPosition, ChangeDimension,
		/// ChangeForm, ChangeCutOffset, ChangedSystemType, ChangedSystemName,
		/// ChangedSystemClassification, ChangedServiceType, ChangeElevation,
		/// IdentityDataParameterValue. Only presence counts, so duplicates and the order of entries
		/// do not change the result.
		/// </summary>
		public ElementChangeType Provide(List<ElementChangeType> changes)
		{
			// None is both the default result and the signal that the next lower-ranked test may
			// still run.
			ElementChangeType ct = ElementChangeType.None;
			if(!CollectionUtils.IsNullOrEmptyIList(changes))
			{
				// Delete outranks everything, so [ChangeDepth, Delete] returns Delete.
				if(changes.Any(x => x == ElementChangeType.Delete))
				{
					ct = ElementChangeType.Delete;
				}
				if (ct == ElementChangeType.None)
				{
					if (changes.Any(x => x == ElementChangeType.NotFoundStructuralHost))
					{
						ct = ElementChangeType.NotFoundStructuralHost;
					}
					if (ct == ElementChangeType.None)
					{
						if (changes.Any(x => x == ElementChangeType.CuttingElementNotFound))
						{
							ct = ElementChangeType.CuttingElementNotFound;
						}
						if (ct == ElementChangeType.None)
						{
							if (changes.Any(x => x == ElementChangeType.ChangeHost))
							{
								ct = ElementChangeType.ChangeHost;
							}
							if (ct == ElementChangeType.None && !CollectionUtils.IsNullOrEmptyIList(changes))
							{
								if (changes.Any(x => x == ElementChangeType.Unjoin))
								{
									ct = ElementChangeType.Unjoin;
								}

								if (ct == ElementChangeType.None)
								{
									if (changes.Any(x => x == ElementChangeType.ChangedOpeningType))
									{
										ct = ElementChangeType.ChangedOpeningType;
									}

									if (ct == ElementChangeType.None)
									{
										if (changes.Any(x => x == ElementChangeType.ChangeDepth))
										{
											ct = ElementChangeType.ChangeDepth;
										}
										if (ct == ElementChangeType.None)
										{
											// A dimension change (ChangeDimension or
											// CuttingElementChangedDimensions) together with
											// ChangePosition is merged into ChangePositionSize. So
											// [ChangeDimension, ChangePosition] returns
											// ChangePositionSize rather than ChangePosition. An
											// explicit ChangePositionSize entry also matches on
											// its own.
											if ((changes.Any(x => x == ElementChangeType.ChangeDimension || x == ElementChangeType.CuttingElementChangedDimensions) && changes.Any(x => x == ElementChangeType.ChangePosition)) || changes.Any(x => x == ElementChangeType.ChangePositionSize))
											{
												ct = ElementChangeType.ChangePositionSize;
											}
											if (ct == ElementChangeType.None)
											{
												if (changes.Any(x => x == ElementChangeType.ChangePosition))
												{
													ct = ElementChangeType.ChangePosition;
												}
												if (ct == ElementChangeType.None)
												{
													// Reached only when ChangePosition is absent. A lone
													// CuttingElementChangedDimensions lands here, while
													// one paired with ChangePosition was already merged
													// above.
													if(changes.Any(x => x == ElementChangeType.CuttingElementChangedDimensions))
													{
														ct = ElementChangeType.CuttingElementChangedDimensions;
													}
													if (ct == ElementChangeType.None)
													{
														if (changes.Any(x => x == ElementChangeType.CuttingElementChangedPosition))
														{
															ct = ElementChangeType.CuttingElementChangedPosition;
														}
														if (ct == ElementChangeType.None)
														{
															// ChangeDimension alone ranks below both
															// cutting-element changes, so [ChangeDimension,
															// CuttingElementChangedPosition] returns
															// CuttingElementChangedPosition.
															if (changes.Any(x => x == ElementChangeType.ChangeDimension))
															{
																ct = ElementChangeType.ChangeDimension;
															}

															if (ct == ElementChangeType.None)
															{
																if (changes.Any(x => x == ElementChangeType.ChangeForm))
																{
																	ct = ElementChangeType.ChangeForm;
																}
																if (ct == ElementChangeType.None)
																{
																	if (changes.Any(x => x == ElementChangeType.ChangeCutOffset))
																	{
																		ct = ElementChangeType.ChangeCutOffset;
																	}
																	if (ct == ElementChangeType.None)
																	{
																		if (changes.Any(x => x == ElementChangeType.ChangedSystemType))
																		{
																			ct = ElementChangeType.ChangedSystemType;
																		}
																		if (ct == ElementChangeType.None)
																		{
																			if (changes.Any(x => x == ElementChangeType.ChangedSystemName))
																			{
																				ct = ElementChangeType.ChangedSystemName;
																			}

																			if (ct == ElementChangeType.None)
																			{
																				if (changes.Any(x => x == ElementChangeType.ChangedSystemClassification))
																				{
																					ct = ElementChangeType.ChangedSystemClassification;
																				}
																				if (ct == ElementChangeType.None)
																				{
																					if (changes.Any(x => x == ElementChangeType.ChangedServiceType))
																					{
																						ct = ElementChangeType.ChangedServiceType;
																					}
																					if (ct == ElementChangeType.None)
																					{
																						if(changes.Any(x => x == ElementChangeType.ChangeElevation))
																						{
																							ct = ElementChangeType.ChangeElevation;
																						}
																					}
																					// Tested after ChangeElevation, so
																					// IdentityDataParameterValue is returned only when
																					// it is the sole ranked type present.
																					if (ct == ElementChangeType.None)
																					{
																						if (changes.Any(x => x == ElementChangeType.IdentityDataParameterValue))
																						{
																							ct = ElementChangeType.IdentityDataParameterValue;
																						}
																					}
																				}

																			}

																		}
																	}
																}
															}
														}
													}
												}
											}
											
										}

									}

								}

							}
						}
					}
				}

			}
			return ct;
		}
	}
}
