/*
 * Supplies the Spanish user-interface text. The Es constructor assigns a Spanish string to each
 * inherited LangLib member it sets, and screens then read these values through the shared LangLib
 * members rather than from literals. The assignments run in one pass with no branching, so their
 * order has no effect on distinct members. Blank lines group the text by area: general actions,
 * account, backup, goals, practice, tools, team and social.
 */
namespace Alterex
{
	/// <summary>
	/// Spanish text set. It is selected when CurrentLangCode is "es" in any letter case.
	/// </summary>
	public class Es : LangLib
	{
		/// <summary>
		/// As with En, a field not assigned in this constructor stays null while Spanish is active.
		/// The fallback to English applies only to unknown codes, not to single missing fields.
		/// </summary>
		public Es()
		{
            // Short button and navigation labels come first. Each is a plain assignment with no
            // placeholders, so its wording can change without any change to the code that shows
            // it.
            Home = "Casa";
            Clock = "Reloj";
            Practice = "Práctica";
            Share = "Compartir";
            Copy = "Dupdo";
            Tools = "Herramientas";
            Yes = "Sí";
            No = "No";
            // Start begins in lowercase while its neighbours are capitalized. The text is shown
            // exactly as stored, so any capitalization has to be written here.
            Start = "comienzo";
            ReStart = "Reiniciar";
            Done = "Hecho";
            Finish = "Terminar";
            Pause = "Pausa";
            // Each field holds exactly the text assigned here. Nothing checks the text against the
            // English meaning, so edits here change only the Spanish display.
            Resume = "Currículum";
            Stop = "Detener";
            // Reset and ReStart hold identical text but remain separate members, so a change to
            // one leaves the other as it is.
            Reset = "Reiniciar";
            Update = "Actualizar";
            Delete = "Borrar";
            Cancel = "Cancelar";
            Submit = "Enviar";
            Create = "Crear";
            Save = "Salvar";
            Back = "Espalda";
            Add = "Añadir";
            Lap = "Regazo";
			Laps = "Vueltas";
            // General validation and date and time prompts. EnterCorrectData ends with a period
            // and reads as a sentence, while the labels around it have no final punctuation.
            EmptyData = "Datos vacíos";
            EnterCorrectData = "Ingrese los datos correctos.";
            SelectDate = "Seleccione fecha";
            Date = "Fecha";
            EnterDate = "Ingrese la fecha";
            Time = "Hora";
            EnterTime = "Ingrese el tiempo";
            SelectTime = "Seleccionar hora";
            FailedToCreate = "Fallo al crear";
            FailedToUpdate = "Error al actualizar";
            DaysLeft = "Días restantes";
            Monthly = "Mensual";
            Weekly = "Semanal";
            TotalTime = "Tiempo Total";
            NoTeam = "Sin equipo";

            // Account and settings menu entries. These are labels only and carry no behaviour.
            AddSetList = "Añadir lista de conjuntos";
            AccountInformation = "Información de la cuenta";
            Account = "Cuenta";
            EditProfile = "Editar perfil";
            BackupDownload = "Copia de seguridad / descarga";
            SocialSettings = "Ajustes sociales";
            ManageTeam = "Administrar equipo";
            Notifications = "Notificaciones";
            ChangePassword = "Cambia la contraseña";
			Login = "Iniciar sesión";
			// The login messages are complete sentences. The opening inverted question mark of
			// ForgotPassword is part of the stored text, so nothing else needs to add it.
			FailedToLogin = "Error al iniciar sesión. intente de nuevo con el correo electrónico y la contraseña correctos.";
			ForgotPassword = "¿Se te olvidó tu contraseña?";
			ForgotPasswordEmailNeeded = "Solo necesitamos su ID de correo electrónico registrada para enviarle instrucciones para restablecer su contraseña";
			ForgotPasswordEmailSent = "¡Email enviado! Verifique en su bandeja de entrada un correo electrónico de Alterex con instrucciones para restablecer la contraseña";
			Signup = "Regístrate";
			// DoNotRegister holds a question and an invitation in one string, so any change to its
			// meaning belongs here.
			DoNotRegister = "¿Ya te has registrado? Entre aquí";
            Logout = "Cerrar sesión";
            ApplyToCoach = "Aplicar al entrenador";
            EditCoachProfile = "Editar perfil de entrenador";

            // Email keeps the same spelling as its member name. The prompts below pair each label
            // with an Enter or Invalid variant, and each variant is a separate member.
            Email = "Email";
            EnterEmail = "Ingrese correo electrónico";
            InvalidEmail = "Email inválido";
            Password = "Contraseña";
            ConfirmPassword = "Confirmar contraseña";
            OldPassword = "Contraseña anterior";
            NewPassword = "Nueva contraseña";
            EnterPassword = "Introducir la contraseña";
            EnterCorrectCurrentPassword = "Ingrese la contraseña actual correctamente";
			PasswordNotMatch = "Las contraseñas no coinciden.";
			InvalidPassword = "Contraseña invalida";
			EnterConfirmPassword = "Ingresa confirma la contraseña";
            // Profile field labels. Height, Weight and the size labels carry no unit, so a unit
            // has to come from wherever the value is shown.
            FirstName = "Nombre de pila";
            EnterFirstName = "Ingresa el nombre";
            LastName = "Apellido";
            EnterLastName = "Introduzca el apellido";
            Dob = "Fecha de nacimiento";
            Gender = "Género";
            Language = "Idioma";
            Height = "Altura";
            Weight = "Peso";
            ShoeSize = "Tamaño del zapato";
            HandSize = "Tamaño de la mano";
            SelectPhoto = "Seleccione Foto";
            SelectLang = "Seleccione el idioma";
            Description = "Descripción";
            EnterDescription = "Ingrese la descripción";
            // Platform names stay untranslated inside the connected-status texts.
            FacebookConnected = "Facebook conectado";
            TwitterConnected = "Twitter conectado";

            // This text follows a record count supplied by the caller, as in "12 los registros se
            // descargan". It begins in lowercase for that reason.
            RecordsDownloaded = "los registros se descargan";
            // This text is placed after a record count, as with RecordsDownloaded.
            RecordsUploaded = "los registros se cargan en el servidor.";
            // The two confirmation questions for download and backup. The download text warns that
            // local data will be replaced. That describes the action to the user but enforces
            // nothing in this class.
            AreYouSureWaitDownload = "Seguro que quieres descargar todos los datos del servidor? Los datos actuales en local serán reemplazados por ellos?";
            AreYouSureWaitUpload = "Seguro que quieres hacer una copia de seguridad de la base de datos actual";
            ConnectionInvalid = "La conexión al servidor no es válida. por favor revise de nuevo.";
            YouNotRegisterYet = "Aún no ha registrado una cuenta en el servidor. Intente iniciar sesión con la conexión al servidor.";
            KeepConnection = "Mantener la conexión durante la copia de seguridad o descarga";
            // BackupComment is a multi-sentence explanation held as one string, with lowercase
            // sentence starts kept as written.
            BackupComment = "Puede hacer una copia de seguridad o descargar datos después de registrar su cuenta en el servidor. por lo que nunca perderá datos, incluso si elimina la aplicación del teléfono.";
            BackupToServer = "Respaldo al servidor";
            DownloadFromServer = "Descargar desde el servidor";
            ConnectedTeam = "Equipo conectado";
            EnterCode = "Introduzca el código";

            // Event labels and their failure messages. Each failure text ends with a period.
            Event = "Evento";
            EnterEvent = "Entrar evento";
            SelectEvent = "Seleccionar evento";
            FailedToAddEvent = "Error al agregar nuevo evento.";
            FailedToUpdateEvent = "Error al actualizar los datos del evento.";

            // Goal and Goals use different Spanish words. They are independent members, so
            // changing the singular does not change the plural.
            Goal = "Gol";
            Goals = "Metas";
            AddGoal = "Agregar objetivo";
            EditGoal = "Editar objetivo";
            GoalDate = "Fecha objetivo";
            GoalTime = "Tiempo objetivo";
            GoalTimes = "Tiempos de gol";
            SureDeleteGoal = "¿Estás seguro de querer eliminar este objetivo?";
            FailedToAddNewGoal = "No se pudo agregar un nuevo objetivo.";
            NewSplit = "Nueva división";
            SplitDistance = "Distancia de división";
            AddSplit = "Agregar división";
            GoalSplit = "Objetivo dividido";
            AlreadyAddedAllSplit = "Ya has agregado todas las divisiones";
            SureDeleteGoal = "¿Quieres eliminar este objetivo?";
            GoToFinish = "Ir a terminar";

            // Period labels for this week, last week, this month and last month. Each one is a
            // fixed phrase and contains no date.
            ThisWeek = "Esta semana";
            LastWeek = "La semana pasada";
            ThisMonth = "Este mes";
            LastMonth = "El mes pasado";

            WhatDoYouWant = "Qué deseas?";
            PersonalBests = "Mejores personales";
            TrainingRecords = "Registros de entrenamiento";

            // Labels for building practice sets. The structure words such as Ladder, Ascend and
            // Descend are display text only.
            SwimTimes = "Tiempos de nadar";
            Power = "Poder";
            RealTime = "Tiempo-real";
            Set = "Conjunto";
            Ladder = "Escalera";
            // The field name ends in the digit zero and must match the LangLib declaration
            // exactly.
            N0 = "No.";
            // RepOf and RepetitionsOf store the "#" sign with no space before "de", and that
            // spacing is shown exactly as stored.
            RepOf = "#de representante";
            Interval = "Intervalo";
            Rounds = "Rondas";
            RepetitionsOf = "#de repeticiones";
            Intervals = "Intervalos";
            StartingOn = "Comienza en...";
            Ascend = "Ascender";
            Descend = "Descender";
            Pace = "Paso";

            // Practice book titles and the confirmation or failure messages for removing,
            // finishing and copying practices.
            PracticeBook = "Libro de práctica";
            FinishPractice = "Terminar la práctica";
            CreatePractice = "Crear práctica";
            EditPractice = "Editar practica";
            NewPractice = "Nueva practica";
            Yardage = "Metraje";
            Yards = "Patios";
            EnterRepetitionsNumber = "Ingrese el número de repeticiones";
            EnterInterval = "Ingresar intervalo";
            SureRemoveThis = "Seguro que quieres eliminar esto?";
            NoSet = "Ningún conjunto";
            SureDelPractice = "Seguro que quieres eliminar esta práctica?";
            FailedToRemovePracticeSets = "Error al eliminar conjuntos de prácticas";
            FailedToRemovePractice = "No se pudo eliminar la práctica";
            SetWasFinished = "Este conjunto fue terminado";
            SureFinishPractice = "Estás seguro de querer terminar esta práctica?";
            FailedToFinishPractice = "No pudo terminar esta práctica.";

            // Course, energy zone and distance selection prompts.
            SelectCourseType = "Seleccione el tipo de curso";
            Course = "Curso";
            ChooseCourse = "Elija un curso";
            EnergyZone = "Zona de energía";
            SelectEnergyZone = "Seleccione la zona de energía";
            SelectDistance = "Seleccionar distancia";
            EnterDistance = "Ingrese la distancia";
            
            NoFinishedPracticeYet = "No hay una práctica terminada todavía.";
            Calories = "Calorías";
            MakeClaim = "Hacer un reclamo...";
            Leps = "Leps";
            Repeat = "Repetir";
            Attendance = "Asistencia";
            CurrentSet = "Conjunto actual";
            PreviousSet = "Conjunto anterior";
            NextSet = "Siguiente conjunto";
            CurrentlyOn = "Actualmente en";
            // PracticeCopied tells the user where the copy goes. The text states this and does not
            // place the copy anywhere itself.
            PracticeCopied = "Esta práctica ha sido copiada y puesta en la parte superior de su Libro de Práctica.";
            FailedToCopyPractice = "Error al copiar esta práctica";

            // ComingSoon is a full sentence used as placeholder page text.
            ComingSoon = "Esta página vendrá en la próxima versión.";

            Swimmers = "Nadadoras";
            Feed = "Alimentar";

            // Titles for the clock and tool screens.
            ConnectToClock = "Conectarse al reloj";
            WaterPolo = "Waterpolo";
            StopWatch = "Cronómetro";
            TimeConverter = "Convertidor de tiempo";
            PaceCalculator = "Calculadora de ritmo";
            Scan = "Escanear";

            SelectMinSec = "Seleccionar minutos, segundos";
            Stroke = "Carrera";
            // The value is the exact text shown for this field. Nothing checks or translates it at
            // run time.
            SelectStroke = "Seleccione el golpe";
            // FromCourse and ToCourse label the two ends of a course conversion and are kept as a
            // separate pair.
            FromCourse = "Por supuesto";
            ToCourse = "Cursar";
            Distance = "Distancia";
            TotalDistance = "Distancia total";
            Convert = "Convertir";
            Calculate = "Calcular";
            // The trailing space separates this text from the number that callers append.
            PleaseInputLessThan = "Ingrese el número menos de ";
            // The trailing space separates this prefix from whatever callers append.
            PleaseInput = "por favor, input ";
            // Unlike the PleaseInput prefix above, PleaseInputNumber is a complete sentence and
            // has no trailing space.
            PleaseInputNumber = "Por favor ingrese el número.";

            Connecting = "Conectando";
            // ConnectingTo starts in lowercase and has no trailing space, unlike Connecting. Any
            // text placed after it needs its own separator.
            ConnectingTo = "conectado a";
            RenameClock = "Cambiar nombre del reloj";
            // The message states a naming rule for clocks. Nothing in this class enforces that
            // rule.
            RenameClockMessage = "Puede cambiar el nombre de los relojes para administrarlos fácilmente. ¡El nombre del reloj debe ser alfanumérico!";


            Message = "Mensaje";
            Find = "Encontrar";

            Team = "Equipo";
            // Acct holds the same text as Account but is a separate member, so both have to be
            // edited to keep them alike.
            Acct = "Cuenta";
            SwimmingInfo = "Información de natación";
            SetMonthlyPricing = "Establecer precios mensuales";
            CoachProfile = "Perfil del entrenador";
            TeamProfile = "Perfil del equipo";
            Chats = "Chats";
            NewMessage = "Nuevo Mensaje";
            MyTeams = "Mis Equipos";
            NewTeam = "Nuevo Equipo";
            EditTeam = "Editar Perfil del Equipo";
            AddSwimmers = "Añadir Nadadores";
            MyAccount = "Mi Cuenta";
            AddPayment = "Añadir Pago";
            RecommendedCoaches = "Entrenadores de natación recomendados para ti";
            ShowMore = "Mostrar más";
            Search = "Buscar";

            // Prompts for coach application and billing details, followed by the error messages
            // for those steps.
            NeedCompleteUserProfile = "Completa primero el perfil de usuario, por favor.";
            EnterPhone = "Ingresa número telefónico";
            EnterStreet = "Entrar en la calle";
            EnterCity = "Entrar en la ciudad";
            EnterState = "Entrar en estado";
            EnterCountry = "Ingresar pais";
            EnterZip = "Ingresa tu código postal";
            WrongEmailPassword = "El correo electrónico o la contraseña son incorrectos";
            EnterPackageValue = "Ingrese los valores correctos del paquete";
            EnterBankInfo = "Ingrese la información bancaria correcta";
            SuccessApplyToCoach = "¡Has sido aplicado con éxito al entrenador!";
            SelectAccountType = "Seleccione el tipo de cuenta";
            FailedToCoachLogin = "Error al iniciar sesión como usuario de coach";
            // SomethingWentWrong is a general fallback sentence that names no specific failure.
            SomethingWentWrong = "Disculpe, algo salió mal, por favor pruebe de nuevo más tarde";

            CreatePost = "Crear Publicación";
            // The "+" and "✓" prefixes mark the two states of the same toggle button, matching the
            // English pair.
            FriendAdd = "+Amiga";
            FriendAdded = "✓Amiga";
            // The invite pair uses the same "+" and "✓" prefix convention as the friend pair
            // above.
            SwimmerInvite = "+Invitación";
            SwimmerInvited = "✓Invitada";
            // EnterTeamName asks for a correct team name, so it reads as a validation message
            // rather than a plain field label.
            EnterTeamName = "Ingrese el nombre correcto del equipo";
        }

	}
}
