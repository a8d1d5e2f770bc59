-- CydeTia catalog schema (PostgreSQL + PostGIS). Idempotent: scripts/db.sh runs it on every start.
-- Read through the NHibernate dynamic-map mappings in XHjcC96vpPGLkbwX3Nx.4.0.0.0/*.hbm.xml (entity names Setting,
-- Connection, Folder, OriginDomain, Service, Layer, Field, Attachment, SR); the users (AspNet* tables) belong to Identity.
--
-- The code names some columns twice: the soft-delete flag is "State" (0 valid, 1 inactive) in some callers and
-- "IsDeleted" in others; a connection's user is "UserName" and "Account"; a layer's table is "Name" and "TableName",
-- its filter "Condition" and "FilterExpression", its relationships "RelationshipsJson" and "Relationships".
-- Each such pair is two columns that catalog_sync_pairs() keeps equal: on insert the one given is copied to the other,
-- on update the one that changed is copied to the other (the mappings use dynamic-insert/dynamic-update).

set client_min_messages = warning;

create extension if not exists postgis;

create or replace function catalog_sync_pairs() returns trigger language plpgsql as $$
declare
  n jsonb := to_jsonb(new);
  o jsonb;
  changes jsonb := '{}';
  a text;
  b text;
  i int := 0;
begin
  if tg_op = 'UPDATE' then
    o := to_jsonb(old);
  end if;
  while i < tg_nargs loop
    a := tg_argv[i];
    b := tg_argv[i + 1];
    i := i + 2;
    if tg_op = 'INSERT' then
      if n -> a in ('null'::jsonb, '0'::jsonb) then
        changes := changes || jsonb_build_object(a, n -> b);
      else
        changes := changes || jsonb_build_object(b, n -> a);
      end if;
    elsif n -> a is distinct from o -> a then
      changes := changes || jsonb_build_object(b, n -> a);
    elsif n -> b is distinct from o -> b then
      changes := changes || jsonb_build_object(a, n -> b);
    end if;
  end loop;
  new := jsonb_populate_record(new, changes);
  return new;
end $$;

create table if not exists setting (
  id serial primary key,
  key varchar(255) not null,
  value text
);
create index if not exists setting_key on setting (key);

create table if not exists connection (
  id serial primary key,
  name varchar(255),
  database_name varchar(255),
  user_name varchar(255),
  account varchar(255),
  password varchar(1024),
  is_default boolean not null default false,
  state int not null default 0,
  is_deleted int not null default 0
);

create table if not exists folder (
  id serial primary key,
  name varchar(255),
  state int not null default 0,
  is_deleted int not null default 0
);

create table if not exists origin_domain (
  id serial primary key,
  name varchar(1024),
  state int not null default 0,
  is_deleted int not null default 0
);

create table if not exists service (
  id serial primary key,
  name varchar(255),
  folder_id int references folder (id),
  connection_id int references connection (id),
  service_type int not null default 0,
  is_cached boolean not null default false,
  is_wms_enabled boolean not null default false,
  is_allow_anonymous boolean not null default false,
  is_stopped boolean not null default false,
  max_record_count int not null default 1000,
  min_scale int not null default 0,
  max_scale int not null default 0,
  spatial_reference int not null default 102100,
  state int not null default 0,
  is_deleted int not null default 0
);

create table if not exists layer (
  id serial primary key,
  name varchar(255),
  table_name varchar(255),
  service_id int references service (id),
  xml_mapping text,
  drawing text,
  relationships_json text,
  relationships text,
  condition text,
  filter_expression text,
  visible_range int not null default 0,
  min_scale int,
  max_scale int,
  type int,
  popup_type int,
  popup_content text,
  time_field_id int,
  is_editable boolean not null default false,
  is_odata_enabled boolean not null default false,
  is_support_time boolean not null default false,
  has_attachments boolean not null default false,
  signalr_is_add_event_enabled boolean not null default false,
  signalr_is_update_event_enabled boolean not null default false,
  signalr_is_delete_event_enabled boolean not null default false,
  pubnub_is_add_event_enabled boolean not null default false,
  pubnub_is_update_event_enabled boolean not null default false,
  pubnub_is_delete_event_enabled boolean not null default false,
  azure_is_add_event_enabled boolean not null default false,
  azure_is_update_event_enabled boolean not null default false,
  azure_is_delete_event_enabled boolean not null default false,
  icon_url varchar(1024),
  color_id int,
  extent geometry,
  state int not null default 0,
  is_deleted int not null default 0
);

create table if not exists field (
  id serial primary key,
  name varchar(255),
  layer_id int references layer (id),
  type int not null default 0,
  sql_type varchar(255),
  alia varchar(255),
  is_included boolean not null default true,
  is_nullable boolean not null default true,
  is_editable boolean not null default true,
  is_display boolean not null default false,
  json_domain text,
  state int not null default 0,
  is_deleted int not null default 0
);

create table if not exists attachment (
  id serial primary key,
  name varchar(1024),
  folder_name varchar(1024),
  size bigint not null default 0,
  content_type varchar(255),
  layer_id int,
  feature_id int,
  state int not null default 0,
  is_deleted int not null default 0
);

-- Spatial references by well-known id (SR: Id, Wkt): PostGIS's own table, plus the ESRI ids of Web Mercator.
create or replace view sr as
  select srid as id, srtext as wkt from spatial_ref_sys
  union all
  select esri.id, s.srtext from (values (102100), (102113)) as esri (id)
    join spatial_ref_sys s on s.srid = 3857
  where not exists (select 1 from spatial_ref_sys x where x.srid = esri.id);

drop trigger if exists sync_pairs on connection;
create trigger sync_pairs before insert or update on connection for each row
  execute function catalog_sync_pairs('state', 'is_deleted', 'user_name', 'account');
drop trigger if exists sync_pairs on folder;
create trigger sync_pairs before insert or update on folder for each row
  execute function catalog_sync_pairs('state', 'is_deleted');
drop trigger if exists sync_pairs on origin_domain;
create trigger sync_pairs before insert or update on origin_domain for each row
  execute function catalog_sync_pairs('state', 'is_deleted');
drop trigger if exists sync_pairs on service;
create trigger sync_pairs before insert or update on service for each row
  execute function catalog_sync_pairs('state', 'is_deleted');
drop trigger if exists sync_pairs on layer;
create trigger sync_pairs before insert or update on layer for each row
  execute function catalog_sync_pairs('state', 'is_deleted', 'name', 'table_name', 'relationships_json', 'relationships',
    'condition', 'filter_expression');
drop trigger if exists sync_pairs on field;
create trigger sync_pairs before insert or update on field for each row
  execute function catalog_sync_pairs('state', 'is_deleted');
drop trigger if exists sync_pairs on attachment;
create trigger sync_pairs before insert or update on attachment for each row
  execute function catalog_sync_pairs('state', 'is_deleted');

-- Settings the code reads with bool.Parse and that nothing writes first: the admin tree's "IsAdmin" (GetMetadataTree).
insert into setting (key, value) select 'IsAdmin', 'True' where not exists (select 1 from setting where key = 'IsAdmin');
