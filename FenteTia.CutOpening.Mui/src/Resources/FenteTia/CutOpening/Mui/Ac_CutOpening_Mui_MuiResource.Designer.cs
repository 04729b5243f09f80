namespace FenteTia.CutOpening.Mui.Resources.FenteTia.CutOpening.Mui {
    /// <summary>
    ///   Строго типизированный класс ресурса для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Ac_CutOpening_Mui_MuiResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Ac_CutOpening_Mui_MuiResource() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FenteTia.CutOpening.Mui.Resources.FenteTia.CutOpening.Mui.FenteTia.CutOpening.Mui" +
                            ".MuiResource", typeof(Ac_CutOpening_Mui_MuiResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавление новых отверстий.
        /// </summary>
        internal static string AddOpeningsForm {
            get {
                return ResourceManager.GetString("AddOpeningsForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на b.
        /// </summary>
        internal static string b_ParameterName {
            get {
                return ResourceManager.GetString("b_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка/Изменение Отверстий Шахт.
        /// </summary>
        internal static string butonInsertModify {
            get {
                return ResourceManager.GetString("butonInsertModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить.
        /// </summary>
        internal static string buttonAdd {
            get {
                return ResourceManager.GetString("buttonAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить отверстия.
        /// </summary>
        internal static string buttonAddOpenings {
            get {
                return ResourceManager.GetString("buttonAddOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор.
        /// </summary>
        internal static string buttonBrowse {
            get {
                return ResourceManager.GetString("buttonBrowse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена.
        /// </summary>
        internal static string buttonCancel {
            get {
                return ResourceManager.GetString("buttonCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Закрыть страницу.
        /// </summary>
        internal static string buttonClose {
            get {
                return ResourceManager.GetString("buttonClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить.
        /// </summary>
        internal static string buttonDelete {
            get {
                return ResourceManager.GetString("buttonDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить 
        ///найденные отверстия.
        /// </summary>
        internal static string buttonDelete1 {
            get {
                return ResourceManager.GetString("buttonDelete1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить все.
        /// </summary>
        internal static string buttonDeleteAll {
            get {
                return ResourceManager.GetString("buttonDeleteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить выбранные.
        /// </summary>
        internal static string buttonDeleteSelected {
            get {
                return ResourceManager.GetString("buttonDeleteSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дубликат.
        /// </summary>
        internal static string buttonDuplicate {
            get {
                return ResourceManager.GetString("buttonDuplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Редактировать.
        /// </summary>
        internal static string buttonEdit {
            get {
                return ResourceManager.GetString("buttonEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспорт.
        /// </summary>
        internal static string buttonExport {
            get {
                return ResourceManager.GetString("buttonExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать отчёт.
        /// </summary>
        internal static string buttonExportReport {
            get {
                return ResourceManager.GetString("buttonExportReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вниз.
        /// </summary>
        internal static string buttonMoveDown {
            get {
                return ResourceManager.GetString("buttonMoveDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вверх.
        /// </summary>
        internal static string buttonMoveUp {
            get {
                return ResourceManager.GetString("buttonMoveUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать.
        /// </summary>
        internal static string buttonNew {
            get {
                return ResourceManager.GetString("buttonNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ок.
        /// </summary>
        internal static string buttonNext {
            get {
                return ResourceManager.GetString("buttonNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        internal static string buttonNo {
            get {
                return ResourceManager.GetString("buttonNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ок.
        /// </summary>
        internal static string buttonOk {
            get {
                return ResourceManager.GetString("buttonOk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Переименовать.
        /// </summary>
        internal static string buttonRename {
            get {
                return ResourceManager.GetString("buttonRename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить.
        /// </summary>
        internal static string buttonSave {
            get {
                return ResourceManager.GetString("buttonSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить активный вид.
        /// </summary>
        internal static string buttonSaveActiveView {
            get {
                return ResourceManager.GetString("buttonSaveActiveView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить и закрыть.
        /// </summary>
        internal static string buttonSaveAndClose {
            get {
                return ResourceManager.GetString("buttonSaveAndClose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор.
        /// </summary>
        internal static string buttonSelect {
            get {
                return ResourceManager.GetString("buttonSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрать параметры для отчёта.
        /// </summary>
        internal static string buttonSelectMepParams {
            get {
                return ResourceManager.GetString("buttonSelectMepParams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пропустить.
        /// </summary>
        internal static string buttonSkip {
            get {
                return ResourceManager.GetString("buttonSkip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Окно диалога изменения значения.
        /// </summary>
        internal static string ChangeValueForm {
            get {
                return ResourceManager.GetString("ChangeValueForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объединять принудительно отверстия в стенах и окнах.
        /// </summary>
        internal static string checkBoxAllowJoinWindowDoorOpenings {
            get {
                return ResourceManager.GetString("checkBoxAllowJoinWindowDoorOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Продлевать уровень основы отверстия до уровня основы стены.
        /// </summary>
        internal static string checkBoxExtendOpeningToStructuralWallsBase {
            get {
                return ResourceManager.GetString("checkBoxExtendOpeningToStructuralWallsBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставляется в поверхность.
        /// </summary>
        internal static string checkBoxFaceObject {
            get {
                return ResourceManager.GetString("checkBoxFaceObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Абетка.
        /// </summary>
        internal static string checkBoxInsertToAllFound {
            get {
                return ResourceManager.GetString("checkBoxInsertToAllFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выравнивать конструктивные элементы с отверстиями (Пересечение независимо от типоразмера и формы).
        /// </summary>
        internal static string checkBoxJoinStructuralOpenings {
            get {
                return ResourceManager.GetString("checkBoxJoinStructuralOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Динамический разрез.
        /// </summary>
        internal static string checkBoxlDynamicSectionBox {
            get {
                return ResourceManager.GetString("checkBoxlDynamicSectionBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Блокировка смещения отверстия.
        /// </summary>
        internal static string checkBoxLockCutOffset {
            get {
                return ResourceManager.GetString("checkBoxLockCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Блокировка формы отверстия.
        /// </summary>
        internal static string checkBoxLockOpeningShape {
            get {
                return ResourceManager.GetString("checkBoxLockOpeningShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на BIM360 Model Group MEP.
        /// </summary>
        internal static string checkBoxMechanicalGrouping {
            get {
                return ResourceManager.GetString("checkBoxMechanicalGrouping", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показывать стены или перекрытия, в которых построено отверстие.
        /// </summary>
        internal static string checkBoxShowHost {
            get {
                return ResourceManager.GetString("checkBoxShowHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показывать отбракованные отверстия.
        /// </summary>
        internal static string checkBoxShowRejectedOpenings {
            get {
                return ResourceManager.GetString("checkBoxShowRejectedOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория.
        /// </summary>
        internal static string columnHeaderCategory {
            get {
                return ResourceManager.GetString("columnHeaderCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория для обрезки.
        /// </summary>
        internal static string columnHeaderCategoryToCut {
            get {
                return ResourceManager.GetString("columnHeaderCategoryToCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение.
        /// </summary>
        internal static string columnHeaderCutOffset {
            get {
                return ResourceManager.GetString("columnHeaderCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Семейство.
        /// </summary>
        internal static string columnHeaderFamily {
            get {
                return ResourceManager.GetString("columnHeaderFamily", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ID.
        /// </summary>
        internal static string columnHeaderID {
            get {
                return ResourceManager.GetString("columnHeaderID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщина изоляции.
        /// </summary>
        internal static string columnHeaderInsulationThickness {
            get {
                return ResourceManager.GetString("columnHeaderInsulationThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип изоляции.
        /// </summary>
        internal static string columnHeaderInsulationType {
            get {
                return ResourceManager.GetString("columnHeaderInsulationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Уровень.
        /// </summary>
        internal static string columnHeaderLevel {
            get {
                return ResourceManager.GetString("columnHeaderLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Форма ствола/отверстия.
        /// </summary>
        internal static string columnHeaderOpeningShape {
            get {
                return ResourceManager.GetString("columnHeaderOpeningShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрано.
        /// </summary>
        internal static string columnHeaderSelected {
            get {
                return ResourceManager.GetString("columnHeaderSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размер.
        /// </summary>
        internal static string columnHeaderSize {
            get {
                return ResourceManager.GetString("columnHeaderSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя системы.
        /// </summary>
        internal static string columnHeaderSystemName {
            get {
                return ResourceManager.GetString("columnHeaderSystemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип системы.
        /// </summary>
        internal static string columnHeaderSystemType {
            get {
                return ResourceManager.GetString("columnHeaderSystemType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стенка/толщина.
        /// </summary>
        internal static string columnHeaderThickness {
            get {
                return ResourceManager.GetString("columnHeaderThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип.
        /// </summary>
        internal static string columnHeaderType {
            get {
                return ResourceManager.GetString("columnHeaderType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объединять.
        /// </summary>
        internal static string columnNameAutoJoin {
            get {
                return ResourceManager.GetString("columnNameAutoJoin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ниже.
        /// </summary>
        internal static string columnNameBottom {
            get {
                return ResourceManager.GetString("columnNameBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение отверстия.
        /// </summary>
        internal static string columnNameCutOffset {
            get {
                return ResourceManager.GetString("columnNameCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение по глубине.
        /// </summary>
        internal static string columnNameDepthOffset {
            get {
                return ResourceManager.GetString("columnNameDepthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на От.
        /// </summary>
        internal static string columnNameFrom {
            get {
                return ResourceManager.GetString("columnNameFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полное пересечение.
        /// </summary>
        internal static string columnNameFullInterference {
            get {
                return ResourceManager.GetString("columnNameFullInterference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщина изоляции (из окна свойств).
        /// </summary>
        internal static string columnNameInsulationsThickness {
            get {
                return ResourceManager.GetString("columnNameInsulationsThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение пересечения.
        /// </summary>
        internal static string columnNameIntersectionOffset {
            get {
                return ResourceManager.GetString("columnNameIntersectionOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Слева.
        /// </summary>
        internal static string columnNameLeft {
            get {
                return ResourceManager.GetString("columnNameLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Форма отверстия.
        /// </summary>
        internal static string columnNameOpeningShape {
            get {
                return ResourceManager.GetString("columnNameOpeningShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Справа.
        /// </summary>
        internal static string columnNameRight {
            get {
                return ResourceManager.GetString("columnNameRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на До.
        /// </summary>
        internal static string columnNameTo {
            get {
                return ResourceManager.GetString("columnNameTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выше.
        /// </summary>
        internal static string columnNameTop {
            get {
                return ResourceManager.GetString("columnNameTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на О нас.
        /// </summary>
        internal static string commandAbout {
            get {
                return ResourceManager.GetString("commandAbout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить отверстия.
        /// </summary>
        internal static string commandAddOpenings {
            get {
                return ResourceManager.GetString("commandAddOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурации отверстий.
        /// </summary>
        internal static string commandConfiguration {
            get {
                return ResourceManager.GetString("cOpeningsConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить все отверстия.
        /// </summary>
        internal static string CommandDeleteAllOpenings {
            get {
                return ResourceManager.GetString("cDeleteAllOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Справка.
        /// </summary>
        internal static string commandHelp {
            get {
                return ResourceManager.GetString("commandHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Импорт отверстий.
        /// </summary>
        internal static string commandImportOpenings {
            get {
                return ResourceManager.GetString("commandImportOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка/Обновление огнезадерживающих клапанов.
        /// </summary>
        internal static string commandInsertDuctAccesories {
            get {
                return ResourceManager.GetString("commandInsertDuctAccesories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка/Изменение отверстий.
        /// </summary>
        internal static string CommandInsertModifyOpenings {
            get {
                return ResourceManager.GetString("cOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка отверстий конструктивных элементов.
        /// </summary>
        internal static string commandInsertStructuralOpenings {
            get {
                return ResourceManager.GetString("commandInsertStructuralOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление огнезадерживающих клапанов.
        /// </summary>
        internal static string commandInsertUpdateDuctAccesories {
            get {
                return ResourceManager.GetString("cFireDampers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка/обновление отверстий конструктивных элементов.
        /// </summary>
        internal static string commandInsertUpdateStructuralOpenings {
            get {
                return ResourceManager.GetString("cStructuralOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выровнять отверстия.
        /// </summary>
        internal static string commandJoinOpenings {
            get {
                return ResourceManager.GetString("commandJoinOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выровнять/отменить выравнивание отверстий.
        /// </summary>
        internal static string commandJoinUnjoinOpenings {
            get {
                return ResourceManager.GetString("cJoinUnjoinOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие параметры огнезадерживающих клапанов.
        /// </summary>
        internal static string commandMapTypesToDuctAccesories {
            get {
                return ResourceManager.GetString("cFireDumpersMappingConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересмотр последних отверстий.
        /// </summary>
        internal static string commandMepOpeningsRevision {
            get {
                return ResourceManager.GetString("commandMepOpeningsRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прочитать файл проверки помех.
        /// </summary>
        internal static string commandReadElements {
            get {
                return ResourceManager.GetString("commandReadElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Определить пересечения.
        /// </summary>
        internal static string commandShowOpenings {
            get {
                return ResourceManager.GetString("commandShowOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Умные линейные размеры.
        /// </summary>
        internal static string commandSmartDimensions {
            get {
                return ResourceManager.GetString("cSmartDimensions", resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Умные линейные размеры.
        /// </summary>
        internal static string commandSmartDimensionsToolTip {
            get {
                return ResourceManager.GetString("commandSmartDimensionsToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация отверстий конструктивных элементов.
        /// </summary>
        internal static string CommandStructuralOpeningsConfig {
            get {
                return ResourceManager.GetString("cStructuralOpeningsConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить выравнивание отверстий.
        /// </summary>
        internal static string commandUnjoinOpenings {
            get {
                return ResourceManager.GetString("commandUnjoinOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Слияние элементов.
        /// </summary>
        internal static string commandUpdate {
            get {
                return ResourceManager.GetString("commandUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление огнезадерживающих клапанов.
        /// </summary>
        internal static string commandUpdateFireDampers {
            get {
                return ResourceManager.GetString("commandUpdateFireDampers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление отверстий в конструктивных элементах.
        /// </summary>
        internal static string commandUpdateStructuralOpenings {
            get {
                return ResourceManager.GetString("commandUpdateStructuralOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление до &quot;PRO&quot; версии.
        /// </summary>
        internal static string commandUpgradePro {
            get {
                return ResourceManager.GetString("commandUpgradePro", resourceCulture);
            }
        }

        internal static string cPathConfiguration {
            get {
                return ResourceManager.GetString("cPathConfiguration" , resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Cut Offset.
        /// </summary>
        internal static string CutOffset_ParameterName {
            get {
                return ResourceManager.GetString("CutOffset_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на d.
        /// </summary>
        internal static string D_ParameterName {
            get {
                return ResourceManager.GetString("D_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Глубина.
        /// </summary>
        internal static string Depth_ParameterName {
            get {
                return ResourceManager.GetString("Depth_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор файла с помехами.
        /// </summary>
        internal static string FormSelectInterferenceFile {
            get {
                return ResourceManager.GetString("FormSelectInterferenceFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рассчетная высота.
        /// </summary>
        internal static string globalCalculatedElevation {
            get {
                return ResourceManager.GetString("globalCalculatedElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительное смещение отверстий снизу.
        /// </summary>
        internal static string globalCaptionAdditionalBottomCutOffset {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalBottomCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительное смещение отверстий сверху.
        /// </summary>
        internal static string globalCaptionAdditionalTopCutOffset {
            get {
                return ResourceManager.GetString("globalCaptionAdditionalTopCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неавторизованный импорт отверстийв позиции.
        /// </summary>
        internal static string globalCaptionAImportAlteredOpening {
            get {
                return ResourceManager.GetString("globalCaptionAImportAlteredOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неавторизованно измененное отверстие.
        /// </summary>
        internal static string globalCaptionAlteredOpening {
            get {
                return ResourceManager.GetString("globalCaptionAlteredOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приложить смещение обрезки.
        /// </summary>
        internal static string globalCaptionApplyCutOffset {
            get {
                return ResourceManager.GetString("globalCaptionApplyCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация Авто совмещения.
        /// </summary>
        internal static string globalCaptionAutoJoin {
            get {
                return ResourceManager.GetString("globalCaptionAutoJoin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересечение с балками.
        /// </summary>
        internal static string globalCaptionBeams {
            get {
                return ResourceManager.GetString("globalCaptionBeams", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обе.
        /// </summary>
        internal static string globalCaptionBoth {
            get {
                return ResourceManager.GetString("globalCaptionBoth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По элементам.
        /// </summary>
        internal static string globalCaptionByElement {
            get {
                return ResourceManager.GetString("globalCaptionByElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кабель-каналы.
        /// </summary>
        internal static string globalCaptionCableTrays {
            get {
                return ResourceManager.GetString("globalCaptionCableTrays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Система расчета уровня для.
        /// </summary>
        internal static string globalCaptionCalculationSystemLevel {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Уровень выше.
        /// </summary>
        internal static string globalCaptionCalculationSystemLevelAbove {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemLevelAbove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота проекта.
        /// </summary>
        internal static string globalCaptionCalculationSystemProject {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Общие координаты.
        /// </summary>
        internal static string globalCaptionCalculationSystemShared {
            get {
                return ResourceManager.GetString("globalCaptionCalculationSystemShared", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По низу.
        /// </summary>
        internal static string globalCaptionCalculationTypeBottom {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По центру.
        /// </summary>
        internal static string globalCaptionCalculationTypeCenter {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на По верху.
        /// </summary>
        internal static string globalCaptionCalculationTypeTop {
            get {
                return ResourceManager.GetString("globalCaptionCalculationTypeTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категории из.
        /// </summary>
        internal static string globalCaptionCategoriesFrom {
            get {
                return ResourceManager.GetString("globalCaptionCategoriesFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория для обрезки.
        /// </summary>
        internal static string globalCaptionCategoryToCut {
            get {
                return ResourceManager.GetString("globalCaptionCategoryToCut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменение.
        /// </summary>
        internal static string globalCaptionChange {
            get {
                return ResourceManager.GetString("globalCaptionChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменение смещения обрезки.
        /// </summary>
        internal static string globalCaptionChangeCutOffset {
            get {
                return ResourceManager.GetString("globalCaptionChangeCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменение глубины.
        /// </summary>
        internal static string globalCaptionChangeDepth {
            get {
                return ResourceManager.GetString("globalCaptionChangeDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Измененные размеры.
        /// </summary>
        internal static string globalCaptionChangeDimension {
            get {
                return ResourceManager.GetString("globalCaptionChangeDimension", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя типоразмера изменяемого отверстия.
        /// </summary>
        internal static string globalCaptionChangedOpeningSymbol {
            get {
                return ResourceManager.GetString("globalCaptionChangedOpeningSymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип обслуживания изменен.
        /// </summary>
        internal static string globalCaptionChangedServiceType {
            get {
                return ResourceManager.GetString("globalCaptionChangedServiceType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменено имя категории системы.
        /// </summary>
        internal static string globalCaptionChangedSystemClassification {
            get {
                return ResourceManager.GetString("globalCaptionChangedSystemClassification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя системы изменено.
        /// </summary>
        internal static string globalCaptionChangedSystemName {
            get {
                return ResourceManager.GetString("globalCaptionChangedSystemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип системы изменен.
        /// </summary>
        internal static string globalCaptionChangedSystemType {
            get {
                return ResourceManager.GetString("globalCaptionChangedSystemType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип изменен.
        /// </summary>
        internal static string globalCaptionChangedType {
            get {
                return ResourceManager.GetString("globalCaptionChangedType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменить высоту.
        /// </summary>
        internal static string globalCaptionChangeElevation {
            get {
                return ResourceManager.GetString("globalCaptionChangeElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменение хоста.
        /// </summary>
        internal static string globalCaptionChangeHost {
            get {
                return ResourceManager.GetString("globalCaptionChangeHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменить толщину изоляции.
        /// </summary>
        internal static string globalCaptionChangeInsulationThickness {
            get {
                return ResourceManager.GetString("globalCaptionChangeInsulationThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Положение изменено.
        /// </summary>
        internal static string globalCaptionChangePosition {
            get {
                return ResourceManager.GetString("globalCaptionChangePosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменена положение и размер.
        /// </summary>
        internal static string globalCaptionChangePositionAndSize {
            get {
                return ResourceManager.GetString("globalCaptionChangePositionAndSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменена положение и тип секции.
        /// </summary>
        internal static string globalCaptionChangePositionAndType {
            get {
                return ResourceManager.GetString("globalCaptionChangePositionAndType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменить форму отверстия.
        /// </summary>
        internal static string globalCaptionChangeShape {
            get {
                return ResourceManager.GetString("globalCaptionChangeShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Кабели.
        /// </summary>
        internal static string globalCaptionConduits {
            get {
                return ResourceManager.GetString("globalCaptionConduits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно удалить геометрию элемента хоста.
        /// </summary>
        internal static string globalCaptionCouldNotParseHostElementGeometry {
            get {
                return ResourceManager.GetString("globalCaptionCouldNotParseHostElementGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Созданные.
        /// </summary>
        internal static string globalCaptionCreated {
            get {
                return ResourceManager.GetString("globalCaptionCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Созданный демпфер.
        /// </summary>
        internal static string globalCaptionCreatedDamper {
            get {
                return ResourceManager.GetString("globalCaptionCreatedDamper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать новый.
        /// </summary>
        internal static string globalCaptionCreateNew {
            get {
                return ResourceManager.GetString("globalCaptionCreateNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать новый демпфер.
        /// </summary>
        internal static string globalCaptionCreateNewDamper {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewDamper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание нового импорта.
        /// </summary>
        internal static string globalCaptionCreateNewImport {
            get {
                return ResourceManager.GetString("globalCaptionCreateNewImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация смещения вырезанного элемента не найдена.
        /// </summary>
        internal static string globalCaptionCutElementOffsetConfigNotFound {
            get {
                return ResourceManager.GetString("globalCaptionCutElementOffsetConfigNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вырезать смещение.
        /// </summary>
        internal static string globalCaptionCutOffset {
            get {
                return ResourceManager.GetString("globalCaptionCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение выреза.
        /// </summary>
        internal static string globalCaptionCutOffsets {
            get {
                return ResourceManager.GetString("globalCaptionCutOffsets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режущий элемент, измененные размеры.
        /// </summary>
        internal static string globalCaptionCuttingElementChangedDimensions {
            get {
                return ResourceManager.GetString("globalCaptionCuttingElementChangedDimensions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режущий элемент изменен положение.
        /// </summary>
        internal static string globalCaptionCuttingElementChangedPosition {
            get {
                return ResourceManager.GetString("globalCaptionCuttingElementChangedPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден режущий элемент.
        /// </summary>
        internal static string globalCaptionCuttingElementNotFound {
            get {
                return ResourceManager.GetString("globalCaptionCuttingElementNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Элемент разреза не рассчитывается из-за векторов W и H.
        /// </summary>
        internal static string globalCaptionCuttingElementSideVectorsNotCalculated {
            get {
                return ResourceManager.GetString("globalCaptionCuttingElementSideVectorsNotCalculated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить.
        /// </summary>
        internal static string globalCaptionDelete {
            get {
                return ResourceManager.GetString("globalCaptionDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалено.
        /// </summary>
        internal static string globalCaptionDeleted {
            get {
                return ResourceManager.GetString("globalCaptionDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение вырезки по глубине.
        /// </summary>
        internal static string globalCaptionDepthCutOffset {
            get {
                return ResourceManager.GetString("globalCaptionDepthCutOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение по глубине.
        /// </summary>
        internal static string globalCaptionDepthOffset {
            get {
                return ResourceManager.GetString("globalCaptionDepthOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внутренний диаметр.
        /// </summary>
        internal static string globalCaptionDiameter {
            get {
                return ResourceManager.GetString("globalCaptionDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Постоянный диаметр.
        /// </summary>
        internal static string globalCaptionDiameterConstant {
            get {
                return ResourceManager.GetString("globalCaptionDiameterConstant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Документ.
        /// </summary>
        internal static string globalCaptionDocument {
            get {
                return ResourceManager.GetString("globalCaptionDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не соответствует требованиям пересечения.
        /// </summary>
        internal static string globalCaptionDoesNotMeetInterferenceRequirements {
            get {
                return ResourceManager.GetString("globalCaptionDoesNotMeetInterferenceRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Наружные воздуховоды.
        /// </summary>
        internal static string globalCaptionDucts {
            get {
                return ResourceManager.GetString("globalCaptionDucts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высотная отметка.
        /// </summary>
        internal static string globalCaptionElevation {
            get {
                return ResourceManager.GetString("globalCaptionElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пустой+.
        /// </summary>
        internal static string globalCaptionEmptyPlus {
            get {
                return ResourceManager.GetString("globalCaptionEmptyPlus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение лица.
        /// </summary>
        internal static string globalCaptionFaceOffset {
            get {
                return ResourceManager.GetString("globalCaptionFaceOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Соединение отключено в конфигурации.
        /// </summary>
        internal static string globalCaptionFittingsDisabledInConfiguration {
            get {
                return ResourceManager.GetString("globalCaptionFittingsDisabledInConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота.
        /// </summary>
        internal static string globalCaptionHeight {
            get {
                return ResourceManager.GetString("globalCaptionHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден хост элемента.
        /// </summary>
        internal static string globalCaptionHostElementNotFound {
            get {
                return ResourceManager.GetString("globalCaptionHostElementNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стена на лицевой стороне.
        /// </summary>
        internal static string globalCaptionHostIsFaceWall {
            get {
                return ResourceManager.GetString("globalCaptionHostIsFaceWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ID вырезки.
        /// </summary>
        internal static string globalCaptionIDCutOpening {
            get {
                return ResourceManager.GetString("globalCaptionIDCutOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение параметра идентификации данных.
        /// </summary>
        internal static string globalCaptionIdentityDataParameterValue {
            get {
                return ResourceManager.GetString("globalCaptionIdentityDataParameterValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Элемент IFC.
        /// </summary>
        internal static string globalCaptionIFCElement {
            get {
                return ResourceManager.GetString("globalCaptionIFCElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неоновописанный открыл импорт.
        /// </summary>
        internal static string globalCaptionImportJoinedOpening {
            get {
                return ResourceManager.GetString("globalCaptionImportJoinedOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неонописанное пустой импорт.
        /// </summary>
        internal static string globalCaptionImportUnjoinedOpening {
            get {
                return ResourceManager.GetString("globalCaptionImportUnjoinedOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Покрытые слоем обрезки.
        /// </summary>
        internal static string globalCaptionInsulated {
            get {
                return ResourceManager.GetString("globalCaptionInsulated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдено изоляции.
        /// </summary>
        internal static string globalCaptionInsulationNotFound {
            get {
                return ResourceManager.GetString("globalCaptionInsulationNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка пересечения.
        /// </summary>
        internal static string globalCaptionInterferenceCheck {
            get {
                return ResourceManager.GetString("globalCaptionInterferenceCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересечение - Цилиндрический.
        /// </summary>
        internal static string globalCaptionIntersectingCylindrical {
            get {
                return ResourceManager.GetString("globalCaptionIntersectingCylindrical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересечение - горизонтальное основание - не вертикальное.
        /// </summary>
        internal static string globalCaptionIntersectingHorizontalHostNotVertical {
            get {
                return ResourceManager.GetString("globalCaptionIntersectingHorizontalHostNotVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересекает линейчатую поверхность.
        /// </summary>
        internal static string globalCaptionIntersectingRuledFace {
            get {
                return ResourceManager.GetString("globalCaptionIntersectingRuledFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересечение не найдено для линии местоположения.
        /// </summary>
        internal static string globalCaptionIntersectionNotFoundForLocationLine {
            get {
                return ResourceManager.GetString("globalCaptionIntersectionNotFoundForLocationLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смещение пересечения.
        /// </summary>
        internal static string globalCaptionIntersectionOffset {
            get {
                return ResourceManager.GetString("globalCaptionIntersectionOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неправильный.
        /// </summary>
        internal static string globalCaptionInvalid {
            get {
                return ResourceManager.GetString("globalCaptionInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип неверного изменения.
        /// </summary>
        internal static string globalCaptionInvalidChangeType {
            get {
                return ResourceManager.GetString("globalCaptionInvalidChangeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недопустимая геометрия вырезки.
        /// </summary>
        internal static string globalCaptionInvalidCuttingGeometry {
            get {
                return ResourceManager.GetString("globalCaptionInvalidCuttingGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недопустимый элемент.
        /// </summary>
        internal static string globalCaptionInvalidElement {
            get {
                return ResourceManager.GetString("globalCaptionInvalidElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неправильный хост.
        /// </summary>
        internal static string globalCaptionInvalidHost {
            get {
                return ResourceManager.GetString("globalCaptionInvalidHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недопустимая геометрия хоста.
        /// </summary>
        internal static string globalCaptionInvalidHostGeometry {
            get {
                return ResourceManager.GetString("globalCaptionInvalidHostGeometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недействительный элемент импорта.
        /// </summary>
        internal static string globalCaptionInvalidImportElement {
            get {
                return ResourceManager.GetString("globalCaptionInvalidImportElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недопустимое пересечение.
        /// </summary>
        internal static string globalCaptionInvalidIntersection {
            get {
                return ResourceManager.GetString("globalCaptionInvalidIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Недопустимые пересечения отверстия вырезки.
        /// </summary>
        internal static string globalCaptionInvalidIntersectionFree {
            get {
                return ResourceManager.GetString("globalCaptionInvalidIntersectionFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный отчет.
        /// </summary>
        internal static string globalCaptionInvalidReport {
            get {
                return ResourceManager.GetString("globalCaptionInvalidReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Элемент не был вставлен.
        /// </summary>
        internal static string globalCaptionItemWasNotInserted {
            get {
                return ResourceManager.GetString("globalCaptionItemWasNotInserted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объединять отверстия.
        /// </summary>
        internal static string globalCaptionJoinOpenings {
            get {
                return ResourceManager.GetString("globalCaptionJoinOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Связанный элемент обработки.
        /// </summary>
        internal static string globalCaptionLinkedCuttingElement {
            get {
                return ResourceManager.GetString("globalCaptionLinkedCuttingElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экземпляр связанного файла не найден.
        /// </summary>
        internal static string globalCaptionLinkedFileInstanceNotFound {
            get {
                return ResourceManager.GetString("globalCaptionLinkedFileInstanceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Связанный элемент хоста.
        /// </summary>
        internal static string globalCaptionLinkedHostElement {
            get {
                return ResourceManager.GetString("globalCaptionLinkedHostElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Связанный элемент окна удален.
        /// </summary>
        internal static string globalCaptionLinkedWindowDeleted {
            get {
                return ResourceManager.GetString("globalCaptionLinkedWindowDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Главные настройки.
        /// </summary>
        internal static string globalCaptionMainSettings {
            get {
                return ResourceManager.GetString("globalCaptionMainSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарий.
        /// </summary>
        internal static string globalCaptionMarking {
            get {
                return ResourceManager.GetString("globalCaptionMarking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пресечение балок.
        /// </summary>
        internal static string globalCaptionMarkingBeam {
            get {
                return ResourceManager.GetString("globalCaptionMarkingBeam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отсутствующие конфигурации.
        /// </summary>
        internal static string globalCaptionMissingConfigurations {
            get {
                return ResourceManager.GetString("globalCaptionMissingConfigurations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры пересечения и соединения не найдены.
        /// </summary>
        internal static string globalCaptionNoInterferenceSettings {
            get {
                return ResourceManager.GetString("globalCaptionNoInterferenceSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки соединения не найдены.
        /// </summary>
        internal static string globalCaptionNoJoinSettings {
            get {
                return ResourceManager.GetString("globalCaptionNoJoinSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Расчетный.
        /// </summary>
        internal static string globalCaptionNominal {
            get {
                return ResourceManager.GetString("globalCaptionNominal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет.
        /// </summary>
        internal static string globalCaptionNone {
            get {
                return ResourceManager.GetString("globalCaptionNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизолированные.
        /// </summary>
        internal static string globalCaptionNonInsulated {
            get {
                return ResourceManager.GetString("globalCaptionNonInsulated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Несвязанный.
        /// </summary>
        internal static string globalCaptionNotConnected {
            get {
                return ResourceManager.GetString("globalCaptionNotConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не исключено.
        /// </summary>
        internal static string globalCaptionNotExluded {
            get {
                return ResourceManager.GetString("globalCaptionNotExluded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден хост.
        /// </summary>
        internal static string globalCaptionNotFoundHost {
            get {
                return ResourceManager.GetString("globalCaptionNotFoundHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден в модели.
        /// </summary>
        internal static string globalCaptionNotFoundInModel {
            get {
                return ResourceManager.GetString("globalCaptionNotFoundInModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдено в файле XML.
        /// </summary>
        internal static string globalCaptionNotFoundInXml {
            get {
                return ResourceManager.GetString("globalCaptionNotFoundInXml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неполное пересечение.
        /// </summary>
        internal static string globalCaptionNotFullIntersection {
            get {
                return ResourceManager.GetString("globalCaptionNotFullIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не отображено.
        /// </summary>
        internal static string globalCaptionNotMapped {
            get {
                return ResourceManager.GetString("globalCaptionNotMapped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживается криволинейный элемент.
        /// </summary>
        internal static string globalCaptionNotSupportedCurvedElement {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedCurvedElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживается режущий элемент.
        /// </summary>
        internal static string globalCaptionNotSupportedCuttingElement {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedCuttingElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие не поддерживается режущего элемента.
        /// </summary>
        internal static string globalCaptionNotSupportedCuttingElementsFree {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedCuttingElementsFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживаются элементы.
        /// </summary>
        internal static string globalCaptionNotSupportedElements {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстия не поддерживаются элементами.
        /// </summary>
        internal static string globalCaptionNotSupportedElementsFree {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedElementsFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Хост не поддерживается.
        /// </summary>
        internal static string globalCaptionNotSupportedHost {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживаются хостовые элементы отверстий.
        /// </summary>
        internal static string globalCaptionNotSupportedHostElementsFree {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedHostElementsFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживаемый режущий элемента IFC.
        /// </summary>
        internal static string globalCaptionNotSupportedIfcCuttingElement {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedIfcCuttingElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие не поддерживается режущим элементом IFC.
        /// </summary>
        internal static string globalCaptionNotSupportedIfcCuttingElementsFree {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedIfcCuttingElementsFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживается пересечение.
        /// </summary>
        internal static string globalCaptionNotSupportedIntersection {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие не поддерживается связанным режущим элементом.
        /// </summary>
        internal static string globalCaptionNotSupportedLinkedCuttingElementsFree {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedLinkedCuttingElementsFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие не поддерживается связанными элементами хоста.
        /// </summary>
        internal static string globalCaptionNotSupportedLinkedHostElementsFree {
            get {
                return ResourceManager.GetString("globalCaptionNotSupportedLinkedHostElementsFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки пересечения соединений не найдены.
        /// </summary>
        internal static string globalCaptionOffsetInterferenceJoinOpeningsSettingsNotFound {
            get {
                return ResourceManager.GetString("globalCaptionOffsetInterferenceJoinOpeningsSettingsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размеры отверстия.
        /// </summary>
        internal static string globalCaptionOpeningDimensionsType {
            get {
                return ResourceManager.GetString("globalCaptionOpeningDimensionsType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота отверстия.
        /// </summary>
        internal static string globalCaptionOpeningHeight {
            get {
                return ResourceManager.GetString("globalCaptionOpeningHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие слишком мало.
        /// </summary>
        internal static string globalCaptionOpeningIsToSmall {
            get {
                return ResourceManager.GetString("globalCaptionOpeningIsToSmall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Уровень отверстия.
        /// </summary>
        internal static string globalCaptionOpeningLevel {
            get {
                return ResourceManager.GetString("globalCaptionOpeningLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Форма отверстия.
        /// </summary>
        internal static string globalCaptionOpeningShape {
            get {
                return ResourceManager.GetString("globalCaptionOpeningShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ширина отверстия.
        /// </summary>
        internal static string globalCaptionOpeningWidth {
            get {
                return ResourceManager.GetString("globalCaptionOpeningWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внешний.
        /// </summary>
        internal static string globalCaptionOuter {
            get {
                return ResourceManager.GetString("globalCaptionOuter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на От проекции 3D по границам.
        /// </summary>
        internal static string globalCaptionOutOfRevitBounds {
            get {
                return ResourceManager.GetString("globalCaptionOutOfRevitBounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Овальный воздуховод.
        /// </summary>
        internal static string globalCaptionOvalDuct {
            get {
                return ResourceManager.GetString("globalCaptionOvalDuct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параллельно линии местоположения.
        /// </summary>
        internal static string globalCaptionParallelToLocationLine {
            get {
                return ResourceManager.GetString("globalCaptionParallelToLocationLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Трубопровод.
        /// </summary>
        internal static string globalCaptionPipes {
            get {
                return ResourceManager.GetString("globalCaptionPipes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Трубы пожаротушения.
        /// </summary>
        internal static string globalCaptionPipesFireProtection {
            get {
                return ResourceManager.GetString("globalCaptionPipesFireProtection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гидравлические трубы.
        /// </summary>
        internal static string globalCaptionPipesHydronic {
            get {
                return ResourceManager.GetString("globalCaptionPipesHydronic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Другие трубы.
        /// </summary>
        internal static string globalCaptionPipesOther {
            get {
                return ResourceManager.GetString("globalCaptionPipesOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Водопроводные трубы.
        /// </summary>
        internal static string globalCaptionPipesPlumbing {
            get {
                return ResourceManager.GetString("globalCaptionPipesPlumbing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Санитарные трубы.
        /// </summary>
        internal static string globalCaptionPipesSanitary {
            get {
                return ResourceManager.GetString("globalCaptionPipesSanitary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Позиция.
        /// </summary>
        internal static string globalCaptionPosition {
            get {
                return ResourceManager.GetString("globalCaptionPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предопределенный размер.
        /// </summary>
        internal static string globalCaptionPredefinedSize {
            get {
                return ResourceManager.GetString("globalCaptionPredefinedSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольный.
        /// </summary>
        internal static string globalCaptionRectangle {
            get {
                return ResourceManager.GetString("globalCaptionRectangle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольное отверстие.
        /// </summary>
        internal static string globalCaptionRectangleOpening {
            get {
                return ResourceManager.GetString("globalCaptionRectangleOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Воздуховоды прямоугольного сечения.
        /// </summary>
        internal static string globalCaptionRectangularDucts {
            get {
                return ResourceManager.GetString("globalCaptionRectangularDucts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление обязательно.
        /// </summary>
        internal static string globalCaptionReinsertRequired {
            get {
                return ResourceManager.GetString("globalCaptionReinsertRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отклонено по конфигурации.
        /// </summary>
        internal static string globalCaptionRejectedByConfig {
            get {
                return ResourceManager.GetString("globalCaptionRejectedByConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обратная сортировка.
        /// </summary>
        internal static string globalCaptionReverseSort {
            get {
                return ResourceManager.GetString("globalCaptionReverseSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Круглый.
        /// </summary>
        internal static string globalCaptionRound {
            get {
                return ResourceManager.GetString("globalCaptionRound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Круглые воздуховоды.
        /// </summary>
        internal static string globalCaptionRoundDucts {
            get {
                return ResourceManager.GetString("globalCaptionRoundDucts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Круглое отверстие.
        /// </summary>
        internal static string globalCaptionRoundOpening {
            get {
                return ResourceManager.GetString("globalCaptionRoundOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поиск.
        /// </summary>
        internal static string globalCaptionSearch {
            get {
                return ResourceManager.GetString("globalCaptionSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбрано.
        /// </summary>
        internal static string globalCaptionSelected {
            get {
                return ResourceManager.GetString("globalCaptionSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор типоразмера отверстия.
        /// </summary>
        internal static string globalCaptionSelectOpeningType {
            get {
                return ResourceManager.GetString("globalCaptionSelectOpeningType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размер.
        /// </summary>
        internal static string globalCaptionSize {
            get {
                return ResourceManager.GetString("globalCaptionSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неопределенное отверстие.
        /// </summary>
        internal static string globalCaptionUndefinedOpening {
            get {
                return ResourceManager.GetString("globalCaptionUndefinedOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла непредвиденная ошибка.
        /// </summary>
        internal static string globalCaptionUnexpectedErrorOccured {
            get {
                return ResourceManager.GetString("globalCaptionUnexpectedErrorOccured", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить совмещение.
        /// </summary>
        internal static string globalCaptionUnjoin {
            get {
                return ResourceManager.GetString("globalCaptionUnjoin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разное.
        /// </summary>
        internal static string globalCaptionVarious {
            get {
                return ResourceManager.GetString("globalCaptionVarious", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ширина.
        /// </summary>
        internal static string globalCaptionWidth {
            get {
                return ResourceManager.GetString("globalCaptionWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Положение для расчетов.
        /// </summary>
        internal static string globalElevationCalculationPosition {
            get {
                return ResourceManager.GetString("globalElevationCalculationPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип расчета.
        /// </summary>
        internal static string globalElevationCalculationType {
            get {
                return ResourceManager.GetString("globalElevationCalculationType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительные настройки.
        /// </summary>
        internal static string groupBoxAdditionalSettings {
            get {
                return ResourceManager.GetString("groupBoxAdditionalSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автовыравнивание.
        /// </summary>
        internal static string groupBoxAutoJoin {
            get {
                return ResourceManager.GetString("groupBoxAutoJoin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Диалоговые окна.
        /// </summary>
        internal static string groupBoxDialogWindows {
            get {
                return ResourceManager.GetString("groupBoxDialogWindows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полная проверка пересечений.
        /// </summary>
        internal static string groupBoxFullInterferance {
            get {
                return ResourceManager.GetString("groupBoxFullInterferance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки вставки.
        /// </summary>
        internal static string groupBoxInsertionSettings {
            get {
                return ResourceManager.GetString("groupBoxInsertionSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщина изоляций.
        /// </summary>
        internal static string groupBoxInsulationThicknesses {
            get {
                return ResourceManager.GetString("groupBoxInsulationThicknesses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальный размер отверстия.
        /// </summary>
        internal static string groupBoxMinOpeningSize {
            get {
                return ResourceManager.GetString("groupBoxMinOpeningSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размеры отверстия.
        /// </summary>
        internal static string groupBoxOpeningSizeRequirements {
            get {
                return ResourceManager.GetString("groupBoxOpeningSizeRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предварительный просмотр.
        /// </summary>
        internal static string groupBoxPreview {
            get {
                return ResourceManager.GetString("groupBoxPreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки высоты прямоугольного отверстия.
        /// </summary>
        internal static string groupBoxRectangleElevationCalculationSettings {
            get {
                return ResourceManager.GetString("groupBoxRectangleElevationCalculationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольные отверстия.
        /// </summary>
        internal static string groupBoxRectangleOpenings {
            get {
                return ResourceManager.GetString("groupBoxRectangleOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки высоты кругового отверстия.
        /// </summary>
        internal static string groupBoxRoundElevationCalculationSettings {
            get {
                return ResourceManager.GetString("groupBoxRoundElevationCalculationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Круглые отверстия.
        /// </summary>
        internal static string groupBoxRoundOpenings {
            get {
                return ResourceManager.GetString("groupBoxRoundOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на h.
        /// </summary>
        internal static string h_ParameterName {
            get {
                return ResourceManager.GetString("h_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота.
        /// </summary>
        internal static string Height_ParameterName {
            get {
                return ResourceManager.GetString("Height_ParameterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Этот инструмент позволяет вставлять в инженерные системы™ новые обрезки, которые выполняются цилиндрами, соответствующими по размеру и форме элементам обрезков и инженерных систем™.
        ///
        ///Этот инструмент также позволяет:
        ///- Удалить перекрытие между отрезками (в том числе совместно с их типоразмером или формой)
        ///- Выровняйте чистые отверстия с помощью инструмента Cut openings &gt; Join openings.
        ///- Изменить высоту/глубину вырезов
        ///- Изменить форму и размер вырезанных отверстий.
        ///- Измените флаги из слоя и вставки огнезащитных/дымозащитных форм.
        ///- Определить тип обрезанных отверстий.
        ///- Измените тип обрезанных отверстий на Обрезанные отверстия
        ///
        ///Параметры: Предоставляет опции для настройки вставки и расчета.
        /// </summary>
        internal static string labelAboutText {
            get {
                return ResourceManager.GetString("labelAboutText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Этот инструмент позволяет вставлять в инженерные системы™ новые обрезки, которые выполняются цилиндрами, соответствующими по размеру и форме элементам обрезков и инженерных систем™.
        ///
        ///Этот инструмент также позволяет:
        ///- Удалить перекрытие между отрезками (в том числе совместно с их типоразмером или формой)
        ///- Объединить отверстия, чтобы объединить все перекрывающиеся отверстия в модели
        ///- Удалить все перекрывающиеся отверстия в модели
        ///- Создание отчетов о перекрытии
        ///- Измените высоту/глубину отверстий
        ///- Измените размер и форму порез отверстий
        ///- Изменить флаги из слоя и вставки огнезащитных/дымозащитных форм
        ///- Определить тип порез отверстий
        ///- Изменить тип порез отверстий на Порез отверстий
        ///
        ///Опции: Доступ к настройкам вставки, интерфейсу и настройкам расчета.
        /// </summary>
        internal static string labelAboutTextPro {
            get {
                return ResourceManager.GetString("labelAboutTextPro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дополнительные элементы.
        /// </summary>
        internal static string labelAdditionalElements {
            get {
                return ResourceManager.GetString("labelAdditionalElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать смещение для обеспечения зазора по центру.
        /// </summary>
        internal static string labelAutoJoinOffset {
            get {
                return ResourceManager.GetString("labelAutoJoinOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Если отверстия перекрываются, они будут объединены.
        /// </summary>
        internal static string labelAutoJoinOpening {
            get {
                return ResourceManager.GetString("labelAutoJoinOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Перед началом работы с обрезкой отверстий убедитесь, что указанные категории объекта содержат не меньше 1 семейства признаков обрезанных отверстий. Также убедитесь, что соответствующие семейства выдавливания уже загружены в проект.
        /// </summary>
        internal static string labelBeforeWorkingWithCutOpening {
            get {
                return ResourceManager.GetString("labelBeforeWorkingWithCutOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверить наличие семейства Cutting Elements.
        /// </summary>
        internal static string labelCheckCuttingElementsPresence {
            get {
                return ResourceManager.GetString("labelCheckCuttingElementsPresence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверьте наличие символа и категории семейства.
        /// </summary>
        internal static string labelCheckFamilyType {
            get {
                return ResourceManager.GetString("labelCheckFamilyType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Очистка одобренных / отклоненных данных.
        /// </summary>
        internal static string labelClearApproveDeclineDataAfterChanges {
            get {
                return ResourceManager.GetString("labelClearApproveDeclineDataAfterChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Opening Configurations.
        /// </summary>
        internal static string labelConfiguration {
            get {
                return ResourceManager.GetString("labelConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать/Изменить отверстия.
        /// </summary>
        internal static string labelCreateModify {
            get {
                return ResourceManager.GetString("labelCreateModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить создание отверстий для фитингов.
        /// </summary>
        internal static string labelCreateOpeningsForFittings {
            get {
                return ResourceManager.GetString("labelCreateOpeningsForFittings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Размер отверстия по умолчанию:.
        /// </summary>
        internal static string labelDefaultOpeningSize {
            get {
                return ResourceManager.GetString("labelDefaultOpeningSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить отверстия.
        /// </summary>
        internal static string labelDeleteOpenings {
            get {
                return ResourceManager.GetString("labelDeleteOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Диалоговое окно.
        /// </summary>
        internal static string labelDialogWindow {
            get {
                return ResourceManager.GetString("labelDialogWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Диаметр:.
        /// </summary>
        internal static string labelDiameter {
            get {
                return ResourceManager.GetString("labelDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Приоритет размера (значения отверстия):.
        /// </summary>
        internal static string labelDimmensionPriority {
            get {
                return ResourceManager.GetString("labelDimmensionPriority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Система расчета высоты:.
        /// </summary>
        internal static string labelElevationCalculationSystem {
            get {
                return ResourceManager.GetString("labelElevationCalculationSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Положение расчета высоты:.
        /// </summary>
        internal static string labelElevationPosition {
            get {
                return ResourceManager.GetString("labelElevationPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пусто.
        /// </summary>
        internal static string labelEmpty {
            get {
                return ResourceManager.GetString("labelEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспорт результатов в HTML-файл.
        /// </summary>
        internal static string labelExportResultsAsHtml {
            get {
                return ResourceManager.GetString("labelExportResultsAsHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя файла:.
        /// </summary>
        internal static string labelFileName {
            get {
                return ResourceManager.GetString("labelFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Функции.
        /// </summary>
        internal static string labelFunctions {
            get {
                return ResourceManager.GetString("labelFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группировать по параметрам.
        /// </summary>
        internal static string labelGroupedByParameter {
            get {
                return ResourceManager.GetString("labelGroupedByParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Высота:.
        /// </summary>
        internal static string labelHeight {
            get {
                return ResourceManager.GetString("labelHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включать пересечения.
        /// </summary>
        internal static string labelIncludeIntersections {
            get {
                return ResourceManager.GetString("labelIncludeIntersections", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр для экземпляра:.
        /// </summary>
        internal static string labelInstanceParameter {
            get {
                return ResourceManager.GetString("labelInstanceParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Толщина изоляции:.
        /// </summary>
        internal static string labelInsulationThickness {
            get {
                return ResourceManager.GetString("labelInsulationThickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Идет проверка помех....
        /// </summary>
        internal static string labelInterferenceCheckInProgress {
            get {
                return ResourceManager.GetString("labelInterferenceCheckInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Идет проверка помех из выбора....
        /// </summary>
        internal static string labelInterferenceCheckInProgressFromSelection {
            get {
                return ResourceManager.GetString("labelInterferenceCheckInProgressFromSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отчет о проверке помех.
        /// </summary>
        internal static string labelInterferenceCheckReport {
            get {
                return ResourceManager.GetString("labelInterferenceCheckReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка интерференции для документа.
        /// </summary>
        internal static string labelInterferenceForDocument {
            get {
                return ResourceManager.GetString("labelInterferenceForDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Присоединить конструктивные компоненты, если расстояние между отверстием в несущей и архитектурной стене &lt;=.
        /// </summary>
        internal static string labelJoinStructuralOpeningsDistance {
            get {
                return ResourceManager.GetString("labelJoinStructuralOpeningsDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка....
        /// </summary>
        internal static string labelLoading {
            get {
                return ResourceManager.GetString("labelLoading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарии:.
        /// </summary>
        internal static string labelMark {
            get {
                return ResourceManager.GetString("labelMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальное расстояние обрезки от отверстия в:.
        /// </summary>
        internal static string labelMaximumDistanceBetweenStructuralAndArchitecturalWall {
            get {
                return ResourceManager.GetString("labelMaximumDistanceBetweenStructuralAndArchitecturalWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальный диаметр (в настоящее время)
        /// </summary>
        internal static string labelMinimumDiameter {
            get {
                return ResourceManager.GetString("labelMinimumDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Минимальные размеры отверстия.
        /// </summary>
        internal static string labelMinimumWidthHeight {
            get {
                return ResourceManager.GetString("labelMinimumWidthHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Немодальное диалоговое окно.
        /// </summary>
        internal static string labelModelessDialogWindow {
            get {
                return ResourceManager.GetString("labelModelessDialogWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Немодальное диалоговое окно.
        /// </summary>
        internal static string labelModellessDialogWindow {
            get {
                return ResourceManager.GetString("labelModellessDialogWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No parameter (empty).
        /// </summary>
        internal static string labelNoParameterEmpty {
            get {
                return ResourceManager.GetString("labelNoParameterEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстия пересмотра параметров.
        /// </summary>
        internal static string labelOpeningsRevisionSettings {
            get {
                return ResourceManager.GetString("labelOpeningsRevisionSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для расчетов высоты:.
        /// </summary>
        internal static string labelParameterForElevation {
            get {
                return ResourceManager.GetString("labelParameterForElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр формы типоразмера отверстия:.
        /// </summary>
        internal static string labelParameterForShape {
            get {
                return ResourceManager.GetString("labelParameterForShape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возможные категории:.
        /// </summary>
        internal static string labelPossibleSelectCategories {
            get {
                return ResourceManager.GetString("labelPossibleSelectCategories", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проект:.
        /// </summary>
        internal static string labelProject {
            get {
                return ResourceManager.GetString("labelProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольное отверстие.
        /// </summary>
        internal static string labelRectangularOpening {
            get {
                return ResourceManager.GetString("labelRectangularOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прямоугольные отверстия.
        /// </summary>
        internal static string labelRectangularOpenings {
            get {
                return ResourceManager.GetString("labelRectangularOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки прямоугольного отверстия:.
        /// </summary>
        internal static string labelRectOpening {
            get {
                return ResourceManager.GetString("labelRectOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Круглое отверстие.
        /// </summary>
        internal static string labelRoundOpening {
            get {
                return ResourceManager.GetString("labelRoundOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Круглые отверстия.
        /// </summary>
        internal static string labelRoundOpenings {
            get {
                return ResourceManager.GetString("labelRoundOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запустить отображение отверстий.
        /// </summary>
        internal static string labelRunInterferenceCheck {
            get {
                return ResourceManager.GetString("labelRunInterferenceCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пример файла.
        /// </summary>
        internal static string labelSampleConfiguration {
            get {
                return ResourceManager.GetString("labelSampleConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбор файла проверки помех.
        /// </summary>
        internal static string labelSelectInterferenceCheckDataFile {
            get {
                return ResourceManager.GetString("labelSelectInterferenceCheckDataFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите файл проверки интерференции XML.
        /// </summary>
        internal static string labelSelectInterferenceXMLCheckDataFile {
            get {
                return ResourceManager.GetString("labelSelectInterferenceXMLCheckDataFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выберите, где сохранить файлы конфигурации CutOpening:.
        /// </summary>
        internal static string labelSelectWhereToStoreCutOpeningConfigFiles {
            get {
                return ResourceManager.GetString("labelSelectWhereToStoreCutOpeningConfigFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип фигуры:.
        /// </summary>
        internal static string labelShapeType {
            get {
                return ResourceManager.GetString("labelShapeType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категория управления огнем.
        /// </summary>
        internal static string labelSupportedCuttingElementDuct {
            get {
                return ResourceManager.GetString("labelSupportedCuttingElementDuct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поддерживаемые элементы резки.
        /// </summary>
        internal static string labelSupportedCuttingElements {
            get {
                return ResourceManager.GetString("labelSupportedCuttingElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Категории хостов с разрезом отверстия:.
        /// </summary>
        internal static string labelSupprotedHosts {
            get {
                return ResourceManager.GetString("labelSupprotedHosts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полное пересечение требуется выбор элементов не поддерживается хоста и режущих элементов:.
        /// </summary>
        internal static string labelSupprotedHostsFree {
            get {
                return ResourceManager.GetString("labelSupprotedHostsFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметр для типа:.
        /// </summary>
        internal static string labelTypeParameter {
            get {
                return ResourceManager.GetString("labelTypeParameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Видимость:.
        /// </summary>
        internal static string labelVisibility {
            get {
                return ResourceManager.GetString("labelVisibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ширина:.
        /// </summary>
        internal static string labelWidth {
            get {
                return ResourceManager.GetString("labelWidth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Работать только с отверстиями, созданными в этом приложении.
        /// </summary>
        internal static string labelWorkWithPredefined {
            get {
                return ResourceManager.GetString("labelWorkWithPredefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить отсутствующие настройки.
        /// </summary>
        internal static string menuItemAddMissingSettings {
            get {
                return ResourceManager.GetString("menuItemAddMissingSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Согласиться с последними изменениями.
        /// </summary>
        internal static string menuItemAgreeWithLastChanges {
            get {
                return ResourceManager.GetString("menuItemAgreeWithLastChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Редактировать значения.
        /// </summary>
        internal static string menuItemChangeValues {
            get {
                return ResourceManager.GetString("menuItemChangeValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Импорт/обновление отверстий в несоответствии позиции.
        /// </summary>
        internal static string menuItemImportOpenings {
            get {
                return ResourceManager.GetString("menuItemImportOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка/обновление отверстий в позиции из файла XML.
        /// </summary>
        internal static string menuItemInsertUpdateFromXML {
            get {
                return ResourceManager.GetString("menuItemInsertUpdateFromXML", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изолировать выбранные элементы в активном виде.
        /// </summary>
        internal static string menuItemIsolateSelectedElementsInActiveView {
            get {
                return ResourceManager.GetString("menuItemIsolateSelectedElementsInActiveView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация обзора.
        /// </summary>
        internal static string menuItemReviewConfiguration {
            get {
                return ResourceManager.GetString("menuItemReviewConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Показать элемент по ID....
        /// </summary>
        internal static string menuItemShowElementById {
            get {
                return ResourceManager.GetString("menuItemShowElementById", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отменить последние изменения.
        /// </summary>
        internal static string menuItemUndoLastChanges {
            get {
                return ResourceManager.GetString("menuItemUndoLastChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разблокировать скрытые элементы в активном виде.
        /// </summary>
        internal static string menuItemUnhideHiddenElements {
            get {
                return ResourceManager.GetString("menuItemUnhideHiddenElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление изменений.+.
        /// </summary>
        internal static string menuItemUpdate {
            get {
                return ResourceManager.GetString("menuItemUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все найденные элементы не включены в отчет.
        /// </summary>
        internal static string messageAllElementsExcludedReport {
            get {
                return ResourceManager.GetString("messageAllElementsExcludedReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все элементы отсутствуют в открытых документах.
        /// </summary>
        internal static string messageAllElementsMissing {
            get {
                return ResourceManager.GetString("messageAllElementsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все элементы HTML отсутствуют в открытых документах.
        /// </summary>
        internal static string messageAllHtmlElementsMissing {
            get {
                return ResourceManager.GetString("messageAllHtmlElementsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все найденные элементы будут обработаны.
        /// </summary>
        internal static string messageAllValidElementsWillBeProccessed {
            get {
                return ResourceManager.GetString("messageAllValidElementsWillBeProccessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ пар интерференции....
        /// </summary>
        internal static string messageAnalyzingInterferencePairs {
            get {
                return ResourceManager.GetString("messageAnalyzingInterferencePairs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Анализ пар....
        /// </summary>
        internal static string messageAnalyzingPairs {
            get {
                return ResourceManager.GetString("messageAnalyzingPairs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возникла непредвиденная ошибка.
        /// </summary>
        internal static string messageAnUnexpectedErrorWasEncountered {
            get {
                return ResourceManager.GetString("messageAnUnexpectedErrorWasEncountered", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы действительно уверены, что хотите удалить все отверстия.
        /// </summary>
        internal static string messageAreYouSureYouWantToDeleteAllOpenings {
            get {
                return ResourceManager.GetString("messageAreYouSureYouWantToDeleteAllOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автоматическое объединение отверстий....
        /// </summary>
        internal static string messageAutoJoiningOpenings {
            get {
                return ResourceManager.GetString("messageAutoJoiningOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление элементов.
        /// </summary>
        internal static string messageBoxCaptionDeletingElements {
            get {
                return ResourceManager.GetString("messageBoxCaptionDeletingElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается открыть файл HTML.
        /// </summary>
        internal static string messageCannotOpenHtmlFile {
            get {
                return ResourceManager.GetString("messageCannotOpenHtmlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно разделить вставку.
        /// </summary>
        internal static string messageCantCutInstance {
            get {
                return ResourceManager.GetString("messageCantCutInstance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбор данных о BIM из модели....
        /// </summary>
        internal static string messageCollectingBimDataFromModel {
            get {
                return ResourceManager.GetString("messageCollectingBimDataFromModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбор пар....
        /// </summary>
        internal static string messageCollectingPairs {
            get {
                return ResourceManager.GetString("messageCollectingPairs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сбор параметров....
        /// </summary>
        internal static string messageCollectingParameters {
            get {
                return ResourceManager.GetString("messageCollectingParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не могу найти предыдущее семейство.
        /// </summary>
        internal static string messageCouldNotFindPreviousFamilySymbol {
            get {
                return ResourceManager.GetString("messageCouldNotFindPreviousFamilySymbol", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось вычислить векторы W и H для режущего элемента с категорией: {0}.
        /// </summary>
        internal static string messageCouldNotGetCuttingElementWandHvectorsForCategory {
            get {
                return ResourceManager.GetString("messageCouldNotGetCuttingElementWandHvectorsForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно получить векторы W и H для режущего элемента с изоляцией толщ　{0}.　и r.g. категории: {1}.
        /// </summary>
        internal static string messageCouldNotGetCuttingElementWandHvectorsForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageCouldNotGetCuttingElementWandHvectorsForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно открыть файл XML.
        /// </summary>
        internal static string messageCouldNotOpenXmlFile {
            get {
                return ResourceManager.GetString("messageCouldNotOpenXmlFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удается разобрать хост для элемента с категорией: {0}.
        /// </summary>
        internal static string messageCouldNotParseHostForCategory {
            get {
                return ResourceManager.GetString("messageCouldNotParseHostForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно разбить хост для источника, на котором есть изоляция тхичнесс {0} и r.g. категория: {1}.
        /// </summary>
        internal static string messageCouldNotParseHostForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageCouldNotParseHostForInsulationAndCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Рефлектор для категории: {0} не поддерживается.
        /// </summary>
        internal static string messageCurvedCuttingElementsNotSupportedForCategory {
            get {
                return ResourceManager.GetString("messageCurvedCuttingElementsNotSupportedForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Курведжиный саттинг на источнике с изоляцией толщины {0} и рг категории: {1} не поддерживается.
        /// </summary>
        internal static string messageCurvedCuttingElementsNotSupportedForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageCurvedCuttingElementsNotSupportedForInsulationAndCategory", resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Невозможно получить значения смещения выреза из настроек вырезания для категории: {0}
        ///.
        /// </summary>
        internal static string messageCutElementOffsetConfigNotFound {
            get {
                return ResourceManager.GetString("messageCutElementOffsetConfigNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден элемент вырезки с категорией: {0}.
        /// </summary>
        internal static string messageCuttingElementOfCategoryNotFound {
            get {
                return ResourceManager.GetString("messageCuttingElementOfCategoryNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось разогнать воздуховод для вставки демпфера.
        /// </summary>
        internal static string messageDamperInsertNoSplit {
            get {
                return ResourceManager.GetString("messageDamperInsertNoSplit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла неожиданная ошибка при вставке демпфера.
        /// </summary>
        internal static string messageDamperInsertUnexpectedError {
            get {
                return ResourceManager.GetString("messageDamperInsertUnexpectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно найти воздуховод с хотя бы 2 соединителями для вставки демпфера.
        /// </summary>
        internal static string messageDamperNoTwoConnectors {
            get {
                return ResourceManager.GetString("messageDamperNoTwoConnectors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалено {0} отверстий в сумме.
        /// </summary>
        internal static string messageDeletedOpenings {
            get {
                return ResourceManager.GetString("messageDeletedOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление элемента ID: {0}.
        /// </summary>
        internal static string messageDeletingElement {
            get {
                return ResourceManager.GetString("messageDeletingElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выявление перемен....
        /// </summary>
        internal static string messageDetectingChanges {
            get {
                return ResourceManager.GetString("messageDetectingChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не отвечает требованиям обрезки.
        /// </summary>
        internal static string messageDoesNotMeetInterferenceRequirements {
            get {
                return ResourceManager.GetString("messageDoesNotMeetInterferenceRequirements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Во входном файле обнаружены дубликаты.
        /// </summary>
        internal static string messageDuplicatesInFileFound {
            get {
                return ResourceManager.GetString("messageDuplicatesInFileFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Введите название конфигурации.
        /// </summary>
        internal static string messageEnterConfigurationName {
            get {
                return ResourceManager.GetString("messageEnterConfigurationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Введите положительное целочисленное число.
        /// </summary>
        internal static string messageEnterPositiveNumber {
            get {
                return ResourceManager.GetString("messageEnterPositiveNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} элемент (ы) исключены из отчета.
        /// </summary>
        internal static string messageExcludedElemenetsFoundReport {
            get {
                return ResourceManager.GetString("messageExcludedElemenetsFoundReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось загрузить информацию о программном обеспечении для {0} рабочего набора: {1}.
        /// </summary>
        internal static string messageFailedLoadInfoForSoft {
            get {
                return ResourceManager.GetString("messageFailedLoadInfoForSoft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось загрузить сведения об установленном программном обеспечении.
        /// </summary>
        internal static string messageFailedLoadInstalledInfoForSoft {
            get {
                return ResourceManager.GetString("messageFailedLoadInstalledInfoForSoft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставлено {0} {1} инси.
        /// </summary>
        internal static string messageFailureResolveFail {
            get {
                return ResourceManager.GetString("messageFailureResolveFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выбранный файл XML не содержит элементов для указанных категорий.
        /// </summary>
        internal static string messageFileNotContainsCategoryElements {
            get {
                return ResourceManager.GetString("messageFileNotContainsCategoryElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось найти файл в следующем месте: {0}.
        /// </summary>
        internal static string messageFileNotFound {
            get {
                return ResourceManager.GetString("messageFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно изменить параметры формы отверстия (параметры формы отверстия заблокированы в параметрах вставки).
        /// </summary>
        internal static string messageFormShapeIsLocked {
            get {
                return ResourceManager.GetString("messageFormShapeIsLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Полная интерференция ожидалась для категории: {0}.
        /// </summary>
        internal static string messageFullInterferenceExpextedForCategory {
            get {
                return ResourceManager.GetString("messageFullInterferenceExpextedForCategory", resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Полная интерференция ожидалась для категории: {0}.
        ///.
        /// </summary>
        internal static string messageFullInterferenceExpextedForCategoryFree {
            get {
                return ResourceManager.GetString("messageFullInterferenceExpextedForCategoryFree", resourceCulture);
            }
        }

        /// <summary>
         ///   Ищет локализованную строку, похожую на Полная интерференция ожидалась для изоляции толщины {0} и категории: {1}.
        /// </summary>
        internal static string messageFullInterferenceExpextedForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageFullInterferenceExpextedForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стена находится на лицевой стороне.
        /// </summary>
        internal static string messageHostIsFaceWall {
            get {
                return ResourceManager.GetString("messageHostIsFaceWall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Инициализация диалогового окна....
        /// </summary>
        internal static string messageInitialisingFormTitle {
            get {
                return ResourceManager.GetString("messageInitialisingFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0} не найдено полное пересечение режущего элемента и основания.
        /// </summary>
        internal static string messageINotFullIntersectionForCategory {
            get {
                return ResourceManager.GetString("messageINotFullIntersectionForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка огнезадерживающих шайб....
        /// </summary>
        internal static string messageInsertFireDampers {
            get {
                return ResourceManager.GetString("messageInsertFireDampers", resourceCulture);
            }
        }

        internal static string messageInsertionPointsNotDefined {
            get {
                return ResourceManager.GetString("messageInsertionPointsNotDefined" , resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка отверстий....
        /// </summary>
        internal static string messageInsertOpenings {
            get {
                return ResourceManager.GetString("messageInsertOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка отверстий (упрощенный способ)....
        /// </summary>
        internal static string messageInsertOpeningsSimple {
            get {
                return ResourceManager.GetString("messageInsertOpeningsSimple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Установленное программное обеспечение не найдено в пакете.
        /// </summary>
        internal static string messageInstalledSoftNotFoundInPackage {
            get {
                return ResourceManager.GetString("messageInstalledSoftNotFoundInPackage", resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Столкновение данных содержит недействительные элементы.
        /// </summary>
        internal static string messageInterferenceCheckDataHasInvalidElements
        {
            get { return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidElements", resourceCulture); }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Некоторые столкновения данные содержит недействительные элементы.
        ///         Пожалуйста, обновите ваш проект с параметров вставки, после настроек: настройки столкновения и соединения, а затем попытаться снова.
        /// </summary>
        internal static string messageInterferenceCheckDataHasInvalidElementsPro
        {
            get { return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidElementsPro", resourceCulture); }
        }

    /// <summary>
        /// Ищет локализованную строку, похожую на Столкновение данных содержат недействительные хосты.
        /// </summary>
        internal static string messageInterferenceCheckDataHasInvalidHosts
        {
            get { return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidHosts", resourceCulture); }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Некоторые столкновения данных содержат недействительные хосты. 
        ///Пожалуйста, обновите ваш проект с параметров вставки, после настроек: интерференции и соединения настройки, а затем попытаться снова.
        /// </summary>
        internal static string messageInterferenceCheckDataHasInvalidHostsPro
        {
            get { return ResourceManager.GetString("messageInterferenceCheckDataHasInvalidHostsPro", resourceCulture); }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные о помехах не соответствуют данным, считанным из модели, пожалуйста, выберите другой файл или запустите снова о вырезе отверстия.
        /// </summary>
        internal static string messageInterferenceDataDoNotMatchModelData {
            get {
                return ResourceManager.GetString("messageInterferenceDataDoNotMatchModelData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересечение создает пересечение цилиндров.
        /// </summary>
        internal static string messageIntersectingCylindrical {
            get {
                return ResourceManager.GetString("messageIntersectingCylindrical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0}, горизонтальное основание пересечения не вертикально.
        /// </summary>
        internal static string messageIntersectingHorizontalHostNotVertical {
            get {
                return ResourceManager.GetString("messageIntersectingHorizontalHostNotVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поверхность линейчатого пересечения.
        /// </summary>
        internal static string messageIntersectingIntersectingRuledFace {
            get {
                return ResourceManager.GetString("messageIntersectingIntersectingRuledFace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0} пересечение конструктивного элемента и основного элемента не найдено.
        /// </summary>
        internal static string messageIntersectionNotFoundForLocationLine {
            get {
                return ResourceManager.GetString("messageIntersectionNotFoundForLocationLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0} пересечение основного элемента не найдено по линии определения местоположения.
        /// </summary>
        internal static string messageIntersectionNotFoundForLocationLineForCategory {
            get {
                return ResourceManager.GetString("messageIntersectionNotFoundForLocationLineForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пересечение не найдено для линии расположения хоста по изоляции толщины {0} и rg категории: {1}.
        /// </summary>
        internal static string messageIntersectionNotFoundForLocationLineForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageIntersectionNotFoundForLocationLineForInsulationAndCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, горизонтальный узел не вертикален по толщине {0} и rg категории: {1}.
        /// </summary>
        internal static string messageInvalidIntersectionHorizontalHostNotVerticalForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionHorizontalHostNotVerticalForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, горизонтальный хост не вертикальный для категории: {0}.
        /// </summary>
        internal static string messageInvalidIntersectionHorizontalHostNotVerticalForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionHorizontalHostNotVerticalForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, хозяин является лицевой стороной для категории: {0}.
        /// </summary>
        internal static string messageInvalidIntersectionHostIsFaceWallForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionHostIsFaceWallForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, хозяин является лицевой стороной для изоляции толщины {0} и rg категории: {1}.
        /// </summary>
        internal static string messageInvalidIntersectionHostIsFaceWallForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionHostIsFaceWallForInsulationAndCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, пересечение цилиндров для категории: {0}.
        /// </summary>
        internal static string messageInvalidIntersectionIntersectingCylindricalForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionIntersectingCylindricalForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, пересечение цилиндров для изоляции толщины {0} и rg категории: {1}.
        /// </summary>
        internal static string messageInvalidIntersectionIntersectingCylindricalForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionIntersectingCylindricalForInsulationAndCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, не параллельно к участку для категории: {0}.
        /// </summary>
        internal static string messageInvalidIntersectionParallelToLocationLineForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionParallelToLocationLineForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, жестко параллельно к месторасположению, линия для изоляции толщины {0} и rg категории: {1}.
        /// </summary>
        internal static string messageInvalidIntersectionParallelToLocationLineForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionParallelToLocationLineForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, пересечение линейчатой поверхности для категории: {0}.
        /// </summary>
        internal static string messageInvalidIntersectionRuledFaceForCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionRuledFaceForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверное пересечение, пересечение линейчатой поверхности для изоляции толщины {0} и rg категории: {1}.
        /// </summary>
        internal static string messageInvalidIntersectionRuledFaceForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageInvalidIntersectionRuledFaceForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстия {0} были автоматически объединены.
        /// </summary>
        internal static string messageJoinedOpenings {
            get {
                return ResourceManager.GetString("messageJoinedOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Точки вставки не могут быть объединены или не объединены одновременно.
        /// </summary>
        internal static string messageJoinUnjoinSelection {
            get {
                return ResourceManager.GetString("messageJoinUnjoinSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Связанные элементы необходимо исключить из-за существующих ограничений в этой версии, пожалуйста, перейдите на версию PRO...
        /// </summary>
        internal static string messageLightVersionLinkedElmentsExcluded {
            get {
                return ResourceManager.GetString("messageLightVersionLinkedElmentsExcluded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Эта версия имеет некоторые ограничения, пожалуйста, обновитесь до версии &quot;PRO&quot;, чтобы снять ограничения..
        /// </summary>
        internal static string messageLigthVersion {
            get {
                return ResourceManager.GetString("messageLigthVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Связанные режущие элементы или хосты в настоящее время не поддерживаются для свободных отверстий по умолчанию для многих категорий.
        ///Если вы вставляете открытие в стену из связанного файла (неважно, откуда), вам потребуется указать в диалоговом окне msg, на какие категории поддерживать категорию для вставки отверстий из других категорий, включая связанные вырезанные элементы и хосты.
        /// </summary>
        internal static string messageLinkedCuttingElementsAreNotSupported {
            get {
                return ResourceManager.GetString("messageLinkedCuttingElementsAreNotSupported", resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Найдены связанные пары.
        /// </summary>
        internal static string messageLinkedPairsFound {
            get {
                return ResourceManager.GetString("messageLinkedPairsFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка семейства....
        /// </summary>
        internal static string messageLoadingFamilies {
            get {
                return ResourceManager.GetString("messageLoadingFamilies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдены элементы сопоставления, выполните базовое сопоставление или пропустите элемент.
        /// </summary>
        internal static string messageMappingElementsNotFound {
            get {
                return ResourceManager.GetString("messageMappingElementsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Разрыв средняя кривая не может быть выполнено, так как она будет слишком короткой.
        /// </summary>
        internal static string messageMepCurveSplitToShort {
            get {
                return ResourceManager.GetString("messageMepCurveSplitToShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Окончание отверстия....
        /// </summary>
        internal static string messageMessageEndWorkQuestion {
            get {
                return ResourceManager.GetString("messageMessageEndWorkQuestion", resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Настройки столкновения пересечения не найдены.
        /// </summary>
        internal static string messagemessageOffsetInterferenceJoinOpeningsSettingsNotFouns {
            get {
                return ResourceManager.GetString("messagemessageOffsetInterferenceJoinOpeningsSettingsNotFouns" , resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдены подходящие элементы.
        /// </summary>
        internal static string messageNoApropriateElements {
            get {
                return ResourceManager.GetString("messageNoApropriateElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось найти данные в открытых документах. Возможно, запрошенные документы не открыты..
        /// </summary>
        internal static string messageNoDataToProcess {
            get {
                return ResourceManager.GetString("messageNoDataToProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдено открытых документов для обработки..
        /// </summary>
        internal static string messageNoDocuments {
            get {
                return ResourceManager.GetString("messageNoDocuments", resourceCulture);
            }
        }

        /// <summary>
        /// Ищет локализованную строку, похожую на Не найдены аксессуары для воздуховодов. 
        ///Пожалуйста, проверьте, находитесь ли вы в окне 3D-модели.
        /// </summary>
        internal static string messageNoDuctAccesoriesWereFound {
            get {
                return ResourceManager.GetString("messageNoDuctAccesoriesWereFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В библиотеке нет семейств, пожалуйста, проверьте, включен ли пакет MEP.
        /// </summary>
        internal static string messageNoFamiliesInLibrary {
            get {
                return ResourceManager.GetString("messageNoFamiliesInLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет огнезадерживающих клапанов.
        /// </summary>
        internal static string messageNoFireDampersWereUpdated {
            get {
                return ResourceManager.GetString("messageNoFireDampersWereUpdated", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не вставлены отверстия.
        /// </summary>
        internal static string messageNoInsertedOpenings {
            get {
                return ResourceManager.GetString("messageNoInsertedOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки пересечения не найдены, пожалуйста, запустите диалоговое окно создания/модификации отверстий в ​​инженерных сетях, чтобы создать настройки по умолчанию.
        /// </summary>
        internal static string messageNoInterferenceSettings {
            get {
                return ResourceManager.GetString("messageNoInterferenceSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдены элементы интерференции.
        /// </summary>
        internal static string messageNoInterferingElementsFound {
            get {
                return ResourceManager.GetString("messageNoInterferingElementsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новые данные не обнаружены.
        /// </summary>
        internal static string messageNoNewDataToProceed {
            get {
                return ResourceManager.GetString("messageNoNewDataToProceed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новые элементы для импорта не найдены.
        /// </summary>
        internal static string messageNoNewItemsForImportFound {
            get {
                return ResourceManager.GetString("messageNoNewItemsForImportFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новых отверстий не, пожалуйста, выберите новый файл для импорта..
        /// </summary>
        internal static string messageNoNewOpeningsPleaseSelectNewFile {
            get {
                return ResourceManager.GetString("messageNoNewOpeningsPleaseSelectNewFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет новых отверстий, пожалуйста, используйте &quot;Пересмотр новых отверстий - Вставка/обновление&quot; команду.
        /// </summary>
        internal static string messageNoNewOpeningsUseRevision {
            get {
                return ResourceManager.GetString("messageNoNewOpeningsUseRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет отверстий.
        /// </summary>
        internal static string messageNoOpeningWereUpdated {
            get {
                return ResourceManager.GetString("messageNoOpeningWereUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдены поддерживаемые элементы хоста..
        /// </summary>
        internal static string messageNoSupportedHostElements {
            get {
                return ResourceManager.GetString("messageNoSupportedHostElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для полного пересечения между источником и режущим элементом с изоляцией толщины {0} и rg категории: {1} не найдено.
        /// </summary>
        internal static string messageNotFullIntersectionForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageNotFullIntersectionForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживаемый режущий элемент.
        /// </summary>
        internal static string messageNotSupportedCuttingElement {
            get {
                return ResourceManager.GetString("messageNotSupportedCuttingElement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0} не поддерживается элемент вырезки.
        /// </summary>
        internal static string messageNotSupportedCuttingElementOfCategory {
            get {
                return ResourceManager.GetString("messageNotSupportedCuttingElementOfCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип основы не поддерживается.
        /// </summary>
        internal static string messageNotSupportedHost {
            get {
                return ResourceManager.GetString("messageNotSupportedHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0} не поддерживается хост-элемент.
        /// </summary>
        internal static string messageNotSupportedHostElementOfCategory {
            get {
                return ResourceManager.GetString("messageNotSupportedHostElementOfCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найдены действительные отверстия..
        /// </summary>
        internal static string messageNoValidOpeningsFound {
            get {
                return ResourceManager.GetString("messageNoValidOpeningsFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки помех не найдены, пожалуйста, запустите окно диалога вставки/обновления взаимных помех в отверстии, чтобы создать настройки по умолчанию.
        /// </summary>
        internal static string messageOffsetInterferenceJoinOpeningsSettingsNotFound {
            get {
                return ResourceManager.GetString("messageOffsetInterferenceJoinOpeningsSettingsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие {0} слишком мало для вставки (конфигурация вырезанного отверстия).
        /// </summary>
        internal static string messageOpeingIsToSmallByConfiguration {
            get {
                return ResourceManager.GetString("messageOpeingIsToSmallByConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие {0} слишком мало для категории элементов {1} для вставки.
        /// </summary>
        internal static string messageOpeningIsToSmallForCategory {
            get {
                return ResourceManager.GetString("messageOpeningIsToSmallForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстие {0} слишком мало для толщины изоляции {1} и rg категории {2} для вставки.
        /// </summary>
        internal static string messageOpeningIsToSmallForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageOpeningIsToSmallForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0} настройки вырезки отверстия не найдены.
        /// </summary>
        internal static string messageOpeningsConfigurationForCategory {
            get {
                return ResourceManager.GetString("messageOpeningsConfigurationForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для толщины изоляции {0} и rg категории: {1} настройки вырезки отверстия не найдены.
        /// </summary>
        internal static string messageOpeningsConfigurationForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageOpeningsConfigurationForInsulationAndCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Некоторые отверстия перекрываются.
        /// </summary>
        internal static string messageOpeningsOverlaped {
            get {
                return ResourceManager.GetString("messageOpeningsOverlaped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстия в одном хосте.
        /// </summary>
        internal static string messageOpeningsSameHost {
            get {
                return ResourceManager.GetString("messageOpeningsSameHost", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0} OUT of Revit Bounds.
        /// </summary>
        internal static string messageOutOfRevitBoundsForCategory {
            get {
                return ResourceManager.GetString("messageOutOfRevitBoundsForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0} OUT of Revit Bounds.
        /// </summary>
        internal static string messageOutOfRevitBoundsForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messageOutOfRevitBoundsForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вырезание элемента, параллельное линии местоположения.
        /// </summary>
        internal static string messageParallelToLocationLine {
            get {
                return ResourceManager.GetString("messageParallelToLocationLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возникла непредвиденная ошибка, пожалуйста, исправьте открытие {0} вручную.
        /// </summary>
        internal static string messagePleaseFixExistingOpening {
            get {
                return ResourceManager.GetString("messagePleaseFixExistingOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возникла непредвиденная ошибка, пожалуйста, вставьте новое отверстие вручную.
        /// </summary>
        internal static string messagePleaseInsertNewOpening {
            get {
                return ResourceManager.GetString("messagePleaseInsertNewOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на , пожалуйста, запустите окно настроек вставки/изменения отверстий инженерных систем, чтобы настроить вырезание отверстий для указанной категории..
        /// </summary>
        internal static string messagePleaseRunConfiguration {
            get {
                return ResourceManager.GetString("messagePleaseRunConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы должны выбрать хотя бы одну категорию.
        /// </summary>
        internal static string messagePleaseSelectAtLeastOneCategory {
            get {
                return ResourceManager.GetString("messagePleaseSelectAtLeastOneCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, выберите другой файл проверки помех.
        /// </summary>
        internal static string messagePleaseSelectOtherInterfernceCheckFile {
            get {
                return ResourceManager.GetString("messagePleaseSelectOtherInterfernceCheckFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, рассмотрите возможность объединения отверстий перед экспортом.
        /// </summary>
        internal static string messagePleaseUnjoinOpeningsBeforeExport {
            get {
                return ResourceManager.GetString("messagePleaseUnjoinOpeningsBeforeExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработка элементов....
        /// </summary>
        internal static string messageProcessingElements {
            get {
                return ResourceManager.GetString("messageProcessingElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработка....
        /// </summary>
        internal static string messageProcessingFormTitle {
            get {
                return ResourceManager.GetString("messageProcessingFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение строк файла столкновения....
        /// </summary>
        internal static string messageReadingInterferenceCheckRows {
            get {
                return ResourceManager.GetString("messageReadingInterferenceCheckRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл успешно сохранен.
        /// </summary>
        internal static string messageSaveSuccessful {
            get {
                return ResourceManager.GetString("messageSaveSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Файл успешно сохранен.
        /// </summary>
        internal static string messageSaveSuccessfulEndWork {
            get {
                return ResourceManager.GetString("messageSaveSuccessfulEndWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, выберите 2 или более отверстия для объединения.
        /// </summary>
        internal static string messageSelect2OrMoreOpenings {
            get {
                return ResourceManager.GetString("messageSelect2OrMoreOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, выберите хотя бы одно отверстие.
        /// </summary>
        internal static string messageSelectAgaOpenings {
            get {
                return ResourceManager.GetString("messageSelectAgaOpenings", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы хотели бы выбрать другой файл сейчас?.
        /// </summary>
        internal static string messageSelectAnotherFileQuestion {
            get {
                return ResourceManager.GetString("messageSelectAnotherFileQuestion", resourceCulture);
            }
        }

        internal static string messageSelectFileOrElements {
            get {
                return ResourceManager.GetString("messageSelectFileOrElements" , resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, выберите хотя бы 1 элемент в активном виде, печать экрана или выберите файл.
        /// </summary>
        internal static string messageSelectionNotFromCutOpeningElements {
            get {
                return ResourceManager.GetString("messageSelectionNotFromCutOpeningElements", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, выберите отверстие для разъединения, вы должны выбрать окно или дверь.
        /// </summary>
        internal static string messageSelectOpeningUnjoin {
            get {
                return ResourceManager.GetString("messageSelectOpeningUnjoin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста, выберите хотя бы одно отверстие в активном представлении, где это исключено.
        /// </summary>
        internal static string messageSelectStrOpening {
            get {
                return ResourceManager.GetString("messageSelectStrOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вы хотите следующий за автоматом, можно найти в {0}
        ///После закрытия клиента, установщик обновления повторно запустят и продолжить загрузку последниГ3 {2} обновления (v {1}).
        /// </summary>
        internal static string messageSkipMessage {
            get {
                return ResourceManager.GetString("messageSkipMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Программное обеспечение не найдено в пакете.
        /// </summary>
        internal static string messageSoftNotFoundInPackage {
            get {
                return ResourceManager.GetString("messageSoftNotFoundInPackage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Некоторые элементы отсутствуют в активных документах.
        /// </summary>
        internal static string messageSomeElementsMissing {
            get {
                return ResourceManager.GetString("messageSomeElementsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстия, не найденные в конструктивных элементах.
        /// </summary>
        internal static string messageStructuralOpeningsNotFound {
            get {
                return ResourceManager.GetString("messageStructuralOpeningsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось загрузить PRO-версию, возвращение к версии LITE.
        /// </summary>
        internal static string messageUnableLoadProduct {
            get {
                return ResourceManager.GetString("messageUnableLoadProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Возникла неожиданная ошибка.
        /// </summary>
        internal static string messageUnexpectedError {
            get {
                return ResourceManager.GetString("messageUnexpectedError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отверстия {0} были успешно удалены.
        /// </summary>
        internal static string messageUnjoinedOpenings {
            get {
                return ResourceManager.GetString("messageUnjoinedOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Было {0} обновленных огнезадерживающих штрафов.
        /// </summary>
        internal static string messageUpdatedFireDampers {
            get {
                return ResourceManager.GetString("messageUpdatedFireDampers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Есть {0} обновленных отверстий.
        /// </summary>
        internal static string messageUpdatedOpenings {
            get {
                return ResourceManager.GetString("messageUpdatedOpenings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление высоты отверстия....
        /// </summary>
        internal static string messageUpdatingElevation {
            get {
                return ResourceManager.GetString("messageUpdatingElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Действительные элементы будут обработаны.
        /// </summary>
        internal static string messageValidElementsWillBeProccessed {
            get {
                return ResourceManager.GetString("messageValidElementsWillBeProccessed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неправильный формат.
        /// </summary>
        internal static string messageWrongFormat {
            get {
                return ResourceManager.GetString("messageWrongFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неверный формат файла XML (1)
        ///Формат файла XML не поддерживается.
        ///Поддерживаемые форматы файлов XML: созданные диалоговым окном Openings Revision New Openings (по нажатию кнопки Запустить отображение отверстия или из Проверить, есть ли в моем проекте MEP-структурные столкновения, которые нуждаются во входном файле XML).
        ///Не поддерживаемые форматы файлов XML: созданные инструментом отчета об отверстиях в Cut (команда Cut openings &gt; Show openings)..
        /// </summary>
        internal static string messageWrongXMLFormat {
            get {
                return ResourceManager.GetString("messageWrongXMLFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден хост-элемент для категории: {0}.
        /// </summary>
        internal static string messagHostElementNotFoundForCategory {
            get {
                return ResourceManager.GetString("messagHostElementNotFoundForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден хост-элемент для источника, на котором есть изоляция толщины {0} и rg категории: {1}.
        /// </summary>
        internal static string messagHostElementNotFoundForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messagHostElementNotFoundForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживается хост-элемент для категории: {0}.
        /// </summary>
        internal static string messagHostElementNotSupportedForCategory {
            get {
                return ResourceManager.GetString("messagHostElementNotSupportedForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не поддерживается хост-элемент для толщины изоляции {0} и rg категории: {1}.
        /// </summary>
        internal static string messagHostElementNotSupportedForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messagHostElementNotSupportedForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стенка хозяина с лицевой - это реальная стенка для категории: {0}.
        /// </summary>
        internal static string messagHostIsFaceWallForCategory {
            get {
                return ResourceManager.GetString("messagHostIsFaceWallForCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Стенка хозяина с лицевой - это реальная стенка для толщины изоляции {0} и rg категории: {1}.
        /// </summary>
        internal static string messagHostIsFaceWallForInsulationAndCategory {
            get {
                return ResourceManager.GetString("messagHostIsFaceWallForInsulationAndCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Окно изменения отверстий.
        /// </summary>
        internal static string ModifyOpeningsForm {
            get {
                return ResourceManager.GetString("ModifyOpeningsForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для категории: {0}, режущий элемент не поддерживается в диалоговом окне конфигурации отверстия.
        /// </summary>
        internal static string NotSupportedCuttingElementCategoryConfig {
            get {
                return ResourceManager.GetString("NotSupportedCuttingElementCategoryConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Окно удаления отверстия.
        /// </summary>
        internal static string OpeningDeleteForm {
            get {
                return ResourceManager.GetString("OpeningDeleteForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вставка/изменение отверстия.
        /// </summary>
        internal static string pullDownButtonInsertModify {
            get {
                return ResourceManager.GetString("pullDownButtonInsertModify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Чтение элементов.
        /// </summary>
        internal static string ReadElementsForm {
            get {
                return ResourceManager.GetString("ReadElementsForm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать полное пересечение.
        /// </summary>
        internal static string ruleUseFullIterference {
            get {
                return ResourceManager.GetString("ruleUseFullIterference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автоматическое объединение конфигурации.
        /// </summary>
        internal static string separatorAutoJoinConfig {
            get {
                return ResourceManager.GetString("separatorAutoJoinConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Конфигурация обнаружения помех.
        /// </summary>
        internal static string separatorInterferenceConfig {
            get {
                return ResourceManager.GetString("separatorInterferenceConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ДОЛЖНА.
        /// </summary>
        internal static string treeViewElementDamper {
            get {
                return ResourceManager.GetString("treeViewElementDamper", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый MEP.
        /// </summary>
        internal static string treeViewElementNewDamper {
            get {
                return ResourceManager.GetString("treeViewElementNewDamper", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новое отверстие.
        /// </summary>
        internal static string treeViewElementNewOpening {
            get {
                return ResourceManager.GetString("treeViewElementNewOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Новое отверстие окна.
        /// </summary>
        internal static string treeViewElementNewWindowOpening {
            get {
                return ResourceManager.GetString("treeViewElementNewWindowOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Открытие.
        /// </summary>
        internal static string treeViewElementOpening {
            get {
                return ResourceManager.GetString("treeViewElementOpening", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ширина.
        /// </summary>
        internal static string Width_ParameterName {
            get {
                return ResourceManager.GetString("Width_ParameterName", resourceCulture);
            }
        }
    }
}
